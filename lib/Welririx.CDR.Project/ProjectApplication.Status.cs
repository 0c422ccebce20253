using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Security.Authentication;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The status and milestone of an application: changed by a user (one application or several),
	/// moved on by a supervisor's override, and checked against the status checks of its milestone.
	/// </summary>
	public partial interface IProjectApplication
	{
		Result UpdateProcessState(IStatusLog statusLog);
		Result UpdateStatusMilestoneForMultipleApplications(ArrayList keys, IStatusLog statusLog, bool statusOnly);
		Result ProcessNextState(ISupervisorApproval approval);
		bool IsCurrentMilestoneValid();
		Result CheckApplicationStatus(bool showAll, ref DataTable status, ArrayList caseStatusCodes);
	}

	public partial class ProjectApplication
	{
		#region Constants
		/// <summary>The code of the result of a status or milestone that does not exist.</summary>
		public const long InvalidStatusOrMilestone = 6020;
		#endregion

		#region Status and milestone changes
		/// <summary>
		/// Gives the application the status whose code its ProjectApplicationStatus has and the
		/// milestone (of its type) whose code its ProcessState has, and logs the change with the
		/// comments of the log given. A code left empty keeps what the application has; a code
		/// that does not exist changes nothing (code 6020).
		/// </summary>
		public Result UpdateProcessState(IStatusLog statusLog)
		{
			int key = ProjectApplicationKey;
			if (key <= 1) return Result.NoDataFound;
			int statusKey, stateKey;
			Result result = FindStatusCode(ProjectApplicationStatus.Code, out statusKey);
			if (result.HasFailed) return result;
			result = FindProcessState(ForeignKey("ApplicationType"), ProcessState.Code, out stateKey);
			if (result.HasFailed) return result;
			return Database.InOneTransaction(delegate
			{
				return WriteStatusChange(key, statusKey, stateKey, statusLog == null ? "" : statusLog.Comments, CurrentUserName, statusLog);
			});
		}

		/// <summary>
		/// Gives each application of the keys the status this application's ProjectApplicationStatus
		/// names and (unless statusOnly) the milestone of its own type its ProcessState names, in one
		/// transaction; each change is logged with the comments of the log given. Nothing changes
		/// when a code does not exist for one of them.
		/// </summary>
		public Result UpdateStatusMilestoneForMultipleApplications(ArrayList keys, IStatusLog statusLog, bool statusOnly)
		{
			if (keys == null || keys.Count == 0) return Result.NoDataFound;
			int statusKey;
			Result result = FindStatusCode(ProjectApplicationStatus.Code, out statusKey);
			if (result.HasFailed) return result;
			string stateCode = statusOnly ? "" : ProcessState.Code;
			string comments = statusLog == null ? "" : statusLog.Comments;
			return Database.InOneTransaction(delegate
			{
				Result all = Result.Success;
				foreach (object k in keys)
				{
					int appKey = Converter.CastToInt(k);
					int typeKey = Converter.CastToInt(Database.Scalar("SELECT applicationtypekey FROM projectapplication WHERE projectapplicationkey = @p0", appKey));
					int stateKey;
					Result found = FindProcessState(typeKey, stateCode, out stateKey);
					if (found.HasFailed) return found;
					IStatusLog log = (IStatusLog)ServerApplication.NewComponent(typeof(IStatusLog), CurrentUser);
					all += WriteStatusChange(appKey, statusKey, stateKey, comments, CurrentUserName, log);
					if (all.HasFailed) return all;
				}
				return all;
			});
		}

		/// <summary>
		/// The supervisor's override: moves the application on to the next milestone of its type
		/// whatever its status checks say, gives it the status that milestone names, and logs the
		/// change under the supervisor's name. Fails when there is no next milestone.
		/// </summary>
		public Result ProcessNextState(ISupervisorApproval approval)
		{
			int key = ProjectApplicationKey;
			if (key <= 1) return Result.NoDataFound;
			IApplicationProcessState next;
			Result result = GetNextProcessState(out next);
			if (result.HasFailed) return result;
			if (next == null) return new Result(this, 6011, ResultSeverity.Error, "Application " + ApplicationNumber + " has no next milestone.");
			string supervisor = approval == null || approval.Supervisor == null ? CurrentUserName : approval.Supervisor.UserName;
			return Database.InOneTransaction(delegate
			{
				return WriteStatusChange(key, next.ProjectApplicationStatus.Key, next.ProcessStateKey, "Supervisor override", supervisor, null);
			});
		}

		/// <summary>
		/// Whether the application is at a milestone of its own type's process.
		/// </summary>
		public bool IsCurrentMilestoneValid()
		{
			int stateKey = ForeignKey("ProcessState");
			int typeKey = ForeignKey("ApplicationType");
			if (stateKey <= 1 || typeKey <= 1) return false;
			object found = Database.Scalar("SELECT 1 FROM processstate WHERE processstatekey = @p0 AND applicationtypekey = @p1", stateKey, typeKey);
			return found != null && !(found is DBNull);
		}
		#endregion

		#region Status checks
		/// <summary>
		/// Whether the application may move on from its milestone (of that key, of its type of that
		/// key): the milestone is one of the type's, has effective status checks, and the
		/// application passes all of them.
		/// </summary>
		private bool PassesStatusChecks(int stateKey, int typeKey)
		{
			object ofType = Database.Scalar("SELECT 1 FROM processstate WHERE processstatekey = @p0 AND applicationtypekey = @p1", stateKey, typeKey);
			if (ofType == null || ofType is DBNull) return false;
			int checks = 0;
			foreach (IProcessStateStatusCheck check in LoadChecks(stateKey))
			{
				if (!check.IsEffective) continue;
				checks++;
				List<StatusItem> items;
				if (!Evaluate(check, out items)) return false;
			}
			return checks > 0;
		}

		/// <summary>
		/// The status of the application against the checks of its milestone, a row each (one
		/// table, the columns gcStatus, gcTitle, gcItemDescription, gcItemStatus, gcType, gcKey,
		/// gcDPDesc, gcProcessStateKey, gcAssignedTo, gcDueDate, gcSop, gcItemType, gcSeriesNum,
		/// gcIsPartial): a title row (gcTitle Y, gcStatus Passed or Failed) for each effective
		/// check, and under it (gcProcessStateKey: the check's key) a row (gcTitle N, gcStatus
		/// Successful or Failed) for each item the check looks at. Without showAll only the checks
		/// not passed and their items not successful are given. Open cases (code enforcement),
		/// licences and formulas are other modules' and give no rows.
		/// </summary>
		public Result CheckApplicationStatus(bool showAll, ref DataTable status, ArrayList caseStatusCodes)
		{
			status = NewStatusTable();
			if (!IsCurrentMilestoneValid()) return Result.NoDataFound;
			try
			{
				string milestone = Converter.CastToString(Database.Scalar("SELECT description FROM processstate WHERE processstatekey = @p0", ForeignKey("ProcessState")));
				foreach (IProcessStateStatusCheck check in LoadChecks(ForeignKey("ProcessState")))
				{
					if (!check.IsEffective) continue;
					string type = RowType(check.CheckType);
					if (type == null) continue;
					List<StatusItem> items;
					bool passed = Evaluate(check, out items);
					if (passed && !showAll) continue;
					string checkStatus = (passed ? ProjectStatusEnum.Passed : ProjectStatusEnum.Failed).ToString();
					status.Rows.Add(checkStatus, "Y", check.Description, checkStatus, type, check.ProcessStateStatusCheckKey,
						milestone, check.ProcessStateStatusCheckKey, "", "", "", check.ItemType, "", "");
					foreach (StatusItem item in items)
					{
						if (item.Successful && !showAll) continue;
						status.Rows.Add((item.Successful ? ProjectStatusEnum.Successful : ProjectStatusEnum.Failed).ToString(), "N",
							item.Description, item.Status, type, item.Key, milestone, check.ProcessStateStatusCheckKey,
							item.AssignedTo, item.DueDate, "", item.ItemType, "", "");
					}
				}
				return status.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
			}
			catch (System.Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		/// <summary>An item a check looks at, and whether it is as the check asks.</summary>
		private class StatusItem
		{
			public int Key;
			public string Description = "";
			public string Status = "";
			public string ItemType = "";
			public string AssignedTo = "";
			public string DueDate = "";
			public bool Successful;
		}

		private static DataTable NewStatusTable()
		{
			DataTable t = new DataTable();
			foreach (string c in new string[] { "gcStatus", "gcTitle", "gcItemDescription", "gcItemStatus", "gcType" }) t.Columns.Add(c, typeof(string));
			t.Columns.Add("gcKey", typeof(int));
			t.Columns.Add("gcDPDesc", typeof(string));
			t.Columns.Add("gcProcessStateKey", typeof(int));
			foreach (string c in new string[] { "gcAssignedTo", "gcDueDate", "gcSop", "gcItemType", "gcSeriesNum", "gcIsPartial" }) t.Columns.Add(c, typeof(string));
			return t;
		}

		/// <summary>The row type (gcType) of a kind of check; null for a kind that gives no rows.</summary>
		private static string RowType(ProjectProcessStateCheckType type)
		{
			switch (type)
			{
				case ProjectProcessStateCheckType.Review: return "Review";
				case ProjectProcessStateCheckType.Inspection: return "Inspection";
				case ProjectProcessStateCheckType.Condition:
				case ProjectProcessStateCheckType.IssueCondition: return "Condition";
				case ProjectProcessStateCheckType.Fee: return "Fee";
			}
			return null;
		}

		private IProcessStateStatusCheckCollection LoadChecks(int stateKey)
		{
			IProcessStateStatusCheckCollection checks = (IProcessStateStatusCheckCollection)ServerApplication.NewComponent(typeof(IProcessStateStatusCheckCollection), CurrentUser);
			checks.ProcessState = stateKey;
			if (stateKey > 1) checks.Load();
			return checks;
		}

		/// <summary>
		/// Whether the application passes a check, with the items the check looks at. Checks of
		/// other modules' items (open cases, licences, formulas) are passed.
		/// </summary>
		private bool Evaluate(IProcessStateStatusCheck check, out List<StatusItem> items)
		{
			items = new List<StatusItem>();
			string itemType = check.ItemType.Trim();
			string pass = check.PassStatus.Trim();
			DataTable rows;
			switch (check.CheckType)
			{
				case ProjectProcessStateCheckType.Review:
				case ProjectProcessStateCheckType.Inspection:
					bool review = check.CheckType == ProjectProcessStateCheckType.Review;
					rows = Database.Query(review
						? "SELECT reviewkey, reviewtype, status, duedatetime FROM review WHERE projectapplicationkey = @p0 AND (@p1 = '' OR reviewtype = @p1) ORDER BY reviewkey"
						: "SELECT inspectionkey, inspectiontype, status, scheduleddatetime FROM inspection WHERE projectapplicationkey = @p0 AND (@p1 = '' OR inspectiontype = @p1) ORDER BY inspectionkey",
						ProjectApplicationKey, itemType);
					foreach (DataRow r in rows.Rows)
					{
						StatusItem item = new StatusItem { Key = Convert.ToInt32(r[0]), Description = Converter.CastToString(r[1]), ItemType = Converter.CastToString(r[1]), Status = Converter.CastToString(r[2]) };
						if (!(r[3] is DBNull)) item.DueDate = ((DateTime)r[3]).ToString("MM/dd/yyyy", CultureInfo.InvariantCulture);
						item.Successful = String.Equals(item.Status.Trim(), pass, StringComparison.OrdinalIgnoreCase);
						items.Add(item);
					}
					return items.Count > 0 && items.TrueForAll(i => i.Successful);
				case ProjectProcessStateCheckType.Condition:
				case ProjectProcessStateCheckType.IssueCondition:
					rows = Database.Query(
						"SELECT c.conditionkey, t.code, t.description, a.code, c.approveddatetime, e.name FROM projectcondition c" +
						" LEFT JOIN conditiontype t ON t.conditiontypekey = c.conditiontypekey LEFT JOIN approvalcode a ON a.approvalcodekey = c.approvalcodekey" +
						" LEFT JOIN employee e ON e.employeekey = c.assignedtokey" +
						" WHERE c.projectapplicationkey = @p0 AND (@p1 = '' OR t.code = @p1) ORDER BY c.conditionkey",
						ProjectApplicationKey, itemType);
					foreach (DataRow r in rows.Rows)
					{
						StatusItem item = new StatusItem { Key = Convert.ToInt32(r[0]), ItemType = Converter.CastToString(r[1]), Description = Converter.CastToString(r[2]), Status = Converter.CastToString(r[3]), AssignedTo = Converter.CastToString(r[5]) };
						item.Successful = pass.Length > 0 ? String.Equals(item.Status, pass, StringComparison.OrdinalIgnoreCase) : !(r[4] is DBNull);
						items.Add(item);
					}
					return items.TrueForAll(i => i.Successful);
				case ProjectProcessStateCheckType.Fee:
					int applicationKey = ForeignKey("Application");
					rows = Database.Query("SELECT feekey, description, amount FROM fee WHERE applicationkey = @p0 ORDER BY feekey", applicationKey);
					decimal fees = 0m;
					foreach (DataRow r in rows.Rows) fees += Converter.CastToDecimal(r[2]);
					decimal paid = Converter.CastToDecimal(Database.Scalar("SELECT COALESCE(sum(amount), 0) FROM feepayment WHERE applicationkey = @p0 AND paymentstatus = @p1", applicationKey, (int)PaymentStatus.Paid));
					bool covered = paid >= fees;
					foreach (DataRow r in rows.Rows)
					{
						items.Add(new StatusItem
						{
							Key = Convert.ToInt32(r[0]),
							Description = Converter.CastToString(r[1]),
							Status = covered ? "Paid" : "Balance due " + (fees - paid).ToString("0.00", CultureInfo.InvariantCulture),
							Successful = covered
						});
					}
					return covered;
			}
			return true;
		}
		#endregion

		#region Private implementation
		/// <summary>The name of the user the component works for; "" when none.</summary>
		private string CurrentUserName
		{
			get
			{
				User user = CurrentUser as User;
				return user == null ? "" : user.UserName;
			}
		}

		/// <summary>The key of the status code of that code; 0 for no code; fails for a code that does not exist.</summary>
		private Result FindStatusCode(string code, out int key)
		{
			key = 0;
			code = (code ?? "").Trim();
			if (code.Length == 0) return Result.Success;
			object found = Database.Scalar("SELECT projectstatuscodekey FROM projectstatuscode WHERE code = @p0", code);
			if (found == null || found is DBNull) return new Result(this, InvalidStatusOrMilestone, ResultSeverity.Error, "Invalid Status Code");
			key = Convert.ToInt32(found);
			return Result.Success;
		}

		/// <summary>The key of the milestone of that code of the type; 0 for no code; fails for one that does not exist.</summary>
		private Result FindProcessState(int typeKey, string code, out int key)
		{
			key = 0;
			code = (code ?? "").Trim();
			if (code.Length == 0) return Result.Success;
			object found = Database.Scalar("SELECT processstatekey FROM processstate WHERE applicationtypekey = @p0 AND code = @p1", typeKey, code);
			if (found == null || found is DBNull) return new Result(this, InvalidStatusOrMilestone, ResultSeverity.Error, "Invalid Milestone");
			key = Convert.ToInt32(found);
			return Result.Success;
		}

		/// <summary>
		/// Gives the application of that key the status and milestone (a key of 1 or less keeps
		/// its own), logs the change (into the log given, or a new one), and, for this application,
		/// shows the new ones in its ProjectApplicationStatus and ProcessState.
		/// </summary>
		private Result WriteStatusChange(int appKey, int statusKey, int stateKey, string comments, string userName, IStatusLog log)
		{
			DataTable now = Database.Query("SELECT projectapplicationstatuskey, processstatekey FROM projectapplication WHERE projectapplicationkey = @p0", appKey);
			if (now.Rows.Count == 0) return Result.NoDataFound;
			int oldStatus = Converter.CastToInt(now.Rows[0][0]);
			int oldState = Converter.CastToInt(now.Rows[0][1]);
			int newStatus = statusKey > 1 ? statusKey : oldStatus;
			int newState = stateKey > 1 ? stateKey : oldState;
			Database.Execute("UPDATE projectapplication SET projectapplicationstatuskey = @p0, processstatekey = @p1 WHERE projectapplicationkey = @p2",
				new object[] { newStatus > 1 ? (object)newStatus : null, newState > 1 ? (object)newState : null, appKey });
			if (log == null) log = (IStatusLog)ServerApplication.NewComponent(typeof(IStatusLog), CurrentUser);
			log.ProjectApplication = Keyed<IProjectApplication>(appKey);
			log.OldStatus = Keyed<IProjectStatusCode>(oldStatus);
			log.NewStatus = Keyed<IProjectStatusCode>(newStatus);
			log.OldProcessState = Keyed<IProcessState>(oldState);
			log.NewProcessState = Keyed<IProcessState>(newState);
			log.Comments = comments ?? "";
			log.UserName = userName ?? "";
			log.LogDateTime = ServerApplication.GetDateNow();
			Result result = log.AddStatusLog();
			if (result.IsSuccess && appKey == ProjectApplicationKey)
			{
				IProjectStatusCode status = Keyed<IProjectStatusCode>(newStatus);
				if (newStatus > 1) status.LoadByKey();
				IProcessState state = Keyed<IProcessState>(newState);
				if (newState > 1) state.LoadByKey();
				SetRef(status, "ProjectApplicationStatus");
				SetRef(state, "ProcessState");
			}
			return result;
		}

		/// <summary>A component of the class that stands for T holding only that key.</summary>
		private T Keyed<T>(int key) where T : class
		{
			IComponent comp = (IComponent)ServerApplication.NewComponent(typeof(T), CurrentUser);
			if (key > 1) comp.Key = key;
			return (T)comp;
		}
		#endregion
	}
}
