using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CDR.Project;
using Welririx.Security.Authentication;

namespace Welririx.CDR
{
	/// <summary>
	/// A plan copy as the plan copy dialogs of a project application see it: what it is (number,
	/// ID, version, kind), its status and where it is, each with its time, the application it
	/// belongs to, and the rounds it makes (checked in, checked out to the applicant or to an
	/// outside agency). Each change is saved with a line of the copy's log that takes the
	/// comments given in LogComments.
	/// </summary>
	public partial interface IPlanCopy
	{
		IProjectApplication ProjectApplication { get; set; }
		int CopyNumber { get; set; }
		string CopyId { get; set; }
		string Version { get; set; }
		IPlanCopyType PlanCopyType { get; set; }
		CopyStatus CopyStatus { get; set; }
		string CopyStatusDescription { get; }
		DateTime CopyStatusDateTime { get; set; }
		IPlanLocation CurrentLocation { get; set; }
		DateTime CurrentLocationDateTime { get; set; }
		string LogComments { get; set; }
		IPlanCopyLogCollection Logs { get; }
		Result Add();
		Result CheckInCopy();
		Result CheckOutToApplicant();
		Result CheckOutToOutsource();
		Result UpdatePlanCopy();
		Result DeletePlanCopy();
	}

	/// <summary>
	/// The plan copies of a project application: set ProjectApplication (its key), then Load.
	/// </summary>
	public partial interface IPlanCopyCollection
	{
		int ProjectApplication { get; set; }
	}

	/// <summary>
	/// The text a copy status is shown with (plancopystatus: one row a CopyStatus value).
	/// </summary>
	public partial interface IPlanCopyStatus : IComponent
	{
		int PlanCopyStatusKey { get; set; }
		string Description { get; set; }
	}

	/// <summary>
	/// A line of the log of a plan copy: what was done to it (Action), the status and place it
	/// was left in, the comments given, who did it and when.
	/// </summary>
	public partial interface IPlanCopyLog : IComponent
	{
		int PlanCopyLogKey { get; set; }
		IPlanCopy PlanCopy { get; set; }
		string Action { get; set; }
		string CopyStatusDescription { get; }
		DateTime CopyStatusDateTime { get; set; }
		IPlanLocation Location { get; }
		string Comments { get; set; }
		string UserName { get; set; }
		DateTime LogDateTime { get; set; }
	}

	/// <summary>
	/// The log of a plan copy, oldest line first.
	/// </summary>
	public partial interface IPlanCopyLogCollection : IComponentCollection
	{
	}

	public partial class PlanLocation
	{
		/// <summary>
		/// Loads the place of that code (trimmed, in any case); no data found when there is none.
		/// </summary>
		internal Result LoadByCode(string code)
		{
			return LoadWhere("upper(trim(code)) = upper(trim(@p0))", code ?? "");
		}

		/// <summary>Loads the place of the code typed; with none, the place of the key.</summary>
		public override Result LoadByKey()
		{
			return String.IsNullOrEmpty(Code) ? base.LoadByKey() : LoadByCode(Code);
		}
	}

	public partial class PlanCopyType
	{
		/// <summary>
		/// Loads the kind of that code (trimmed, in any case); no data found when there is none.
		/// </summary>
		internal Result LoadByCode(string code)
		{
			return LoadWhere("upper(trim(code)) = upper(trim(@p0))", code ?? "");
		}
	}

	public partial class CommonPlanCopy
	{
		#region Constants
		/// <summary>The code of the result of a location or kind code that names no row.</summary>
		public const long UnknownCode = 2022;
		#endregion

		/// <summary>
		/// Takes a kind of copy: a component of its own with the values of the one given.
		/// </summary>
		internal void TakePlanCopyType(IPlanCopyType value)
		{
			IPlanCopyType type = (IPlanCopyType)ServerApplication.NewComponent(typeof(IPlanCopyType), CurrentUser);
			if (value != null) type.CopyFrom(value);
			SetRef(type, "PlanCopyType");
		}

		/// <summary>
		/// Takes a place: a component of its own with the values of the one given.
		/// </summary>
		internal void TakeLocation(IPlanLocation value)
		{
			IPlanLocation location = (IPlanLocation)ServerApplication.NewComponent(typeof(IPlanLocation), CurrentUser);
			if (value != null) location.CopyFrom(value);
			SetRef(location, "CurrentLocation");
		}

		/// <summary>
		/// Points the place and the kind at the rows their codes name now (a code typed over the
		/// one loaded moves the copy); a blank code leaves none. A code that names no row fails
		/// with code 2022.
		/// </summary>
		internal Result ResolveCodes()
		{
			string code = CurrentLocation.Code.Trim();
			if (code.Length == 0)
			{
				TakeLocation(null);
			}
			else if (!(CurrentLocation.Key > 1 && StoredCode("planlocation", CurrentLocation.Key) == code.ToUpperInvariant()))
			{
				PlanLocation location = (PlanLocation)ServerApplication.NewComponent(typeof(IPlanLocation), CurrentUser);
				Result found = location.LoadByCode(code);
				if (found.HasFailed) return found;
				if (found.IsNoDataFound) return new Result(this, UnknownCode, ResultSeverity.Error, "There is no plan copy location " + code + ".");
				SetRef(location, "CurrentLocation");
			}

			code = PlanCopyType.Code.Trim();
			if (code.Length == 0)
			{
				TakePlanCopyType(null);
			}
			else if (!(PlanCopyType.Key > 1 && StoredCode("plancopytype", PlanCopyType.Key) == code.ToUpperInvariant()))
			{
				Welririx.CDR.PlanCopyType type = (Welririx.CDR.PlanCopyType)ServerApplication.NewComponent(typeof(IPlanCopyType), CurrentUser);
				Result found = type.LoadByCode(code);
				if (found.HasFailed) return found;
				if (found.IsNoDataFound) return new Result(this, UnknownCode, ResultSeverity.Error, "There is no plan copy type " + code + ".");
				SetRef(type, "PlanCopyType");
			}
			return Result.Success;
		}

		/// <summary>The code (trimmed, upper case) of the row of that key of a code table.</summary>
		private static string StoredCode(string table, int key)
		{
			object code = Database.Scalar("SELECT upper(trim(code)) FROM " + table + " WHERE " + table + "key = @p0", key);
			return code == null || code is DBNull ? null : (string)code;
		}

		/// <summary>Saves the changes of the copy (for its plan copy).</summary>
		internal Result UpdateCommonPlanCopy()
		{
			return Update();
		}

		/// <summary>Deletes the row of the copy (for its plan copy).</summary>
		internal Result DeleteCommonPlanCopy()
		{
			return Delete();
		}
	}

	public partial class PlanCopy
	{
		#region Constants
		/// <summary>What the log says of each change.</summary>
		public const string ActionAdded = "Added";
		public const string ActionCheckedIn = "Checked in";
		public const string ActionApplicantCheckOut = "Checked out to the applicant";
		public const string ActionOutsourceCheckOut = "Checked out to an outside agency";
		public const string ActionChanged = "Copy information changed";
		#endregion

		#region Properties
		/// <summary>
		/// The project application of the copy's application row. Setting it sets the
		/// application row the copy is saved under.
		/// </summary>
		[NotStored]
		public IProjectApplication ProjectApplication
		{
			get
			{
				if (ForeignKey("ProjectApplication") <= 1 && ForeignKey("Application") > 1)
				{
					int key = Converter.CastToInt(Database.Scalar("SELECT projectapplicationkey FROM projectapplication WHERE applicationkey = @p0", ForeignKey("Application")));
					if (key > 1) Set(key, "ProjectApplicationKey");
				}
				return Ref<IProjectApplication>();
			}
			set
			{
				SetRef(value);
				SetRef(value == null ? null : value.Application, "Application");
			}
		}

		/// <summary>The number of the copy among the copies of its application: 1, 2...</summary>
		[NotStored]
		public int CopyNumber { get { return CommonPlanCopy.CopyNumber; } set { CommonPlanCopy.CopyNumber = value; } }
		[NotStored]
		public string CopyId { get { return CommonPlanCopy.CopyId; } set { CommonPlanCopy.CopyId = value; } }
		[NotStored]
		public string Version { get { return CommonPlanCopy.Version; } set { CommonPlanCopy.Version = value; } }
		/// <summary>The kind of the copy; set, the copy takes a kind of its own with those values.</summary>
		[NotStored]
		public IPlanCopyType PlanCopyType
		{
			get { return CommonPlanCopy.PlanCopyType; }
			set { ((CommonPlanCopy)CommonPlanCopy).TakePlanCopyType(value); }
		}
		[NotStored]
		public CopyStatus CopyStatus { get { return CommonPlanCopy.CopyStatus; } set { CommonPlanCopy.CopyStatus = value; } }
		/// <summary>The text of the copy's status (plancopystatus).</summary>
		[NotStored]
		public string CopyStatusDescription { get { return PlanCopyStatus.DescriptionOf(CopyStatus, CurrentUser); } }
		[NotStored]
		public DateTime CopyStatusDateTime { get { return CommonPlanCopy.CopyStatusDateTime; } set { CommonPlanCopy.CopyStatusDateTime = value; } }
		/// <summary>Where the copy is; set, the copy takes a place of its own with those values.</summary>
		[NotStored]
		public IPlanLocation CurrentLocation
		{
			get { return CommonPlanCopy.CurrentLocation; }
			set { ((CommonPlanCopy)CommonPlanCopy).TakeLocation(value); }
		}
		[NotStored]
		public DateTime CurrentLocationDateTime { get { return CommonPlanCopy.CurrentLocationDateTime; } set { CommonPlanCopy.CurrentLocationDateTime = value; } }
		/// <summary>The comments the next change writes into the copy's log.</summary>
		[NotStored]
		public string LogComments { get { return Get<string>(); } set { Set(value); } }
		public IPlanCopyLogCollection Logs { get { return Children<IPlanCopyLogCollection>(); } }
		#endregion

		#region Business methods
		/// <summary>
		/// Saves the copy as a new copy of its application (its place and kind found by their
		/// codes), and logs it, in one transaction. Nothing is saved when a code names no row.
		/// </summary>
		Result IPlanCopy.Add()
		{
			Result result = Database.InOneTransaction(delegate
			{
				Result r = ((CommonPlanCopy)CommonPlanCopy).ResolveCodes();
				if (r.HasFailed) return r;
				r = AddPlanCopy();
				if (r.HasFailed) return r;
				return WriteLog(ActionAdded);
			});
			if (result.HasFailed)
			{
				PlanCopyKey = 0;
				CommonPlanCopy.CommonPlanCopyKey = 0;
			}
			return result;
		}

		/// <summary>Checks the copy in (at the place and time it was given) and logs it.</summary>
		public Result CheckInCopy()
		{
			return SaveRound(CopyStatus.CheckedIn, ActionCheckedIn);
		}

		/// <summary>Checks the copy out to the applicant and logs it.</summary>
		public Result CheckOutToApplicant()
		{
			return SaveRound(CopyStatus.ApplicantCheckedOut, ActionApplicantCheckOut);
		}

		/// <summary>Checks the copy out to an outside (outsourced) agency and logs it.</summary>
		public Result CheckOutToOutsource()
		{
			return SaveRound(CopyStatus.OutsideExecutingCheckedOut, ActionOutsourceCheckOut);
		}

		/// <summary>Saves the changes of the copy's information (and status) and logs them.</summary>
		public Result UpdatePlanCopy()
		{
			return SaveRound(CopyStatus, ActionChanged);
		}

		/// <summary>Deletes the copy with its common part and its log, in one transaction.</summary>
		public Result DeletePlanCopy()
		{
			if (PlanCopyKey <= 1) return Result.NoDataFound;
			CommonPlanCopy common = (CommonPlanCopy)CommonPlanCopy;
			return Database.InOneTransaction(delegate
			{
				Result r = Delete();
				if (r.HasFailed || r.IsNoDataFound) return r;
				return common.Key > 1 ? common.DeleteCommonPlanCopy() : r;
			});
		}
		#endregion

		#region Private implementation
		/// <summary>
		/// Gives the copy the status, saves it (its place and kind found by their codes) and logs
		/// the action, in one transaction. When that fails the copy is read back as it is saved.
		/// </summary>
		private Result SaveRound(CopyStatus status, string action)
		{
			if (PlanCopyKey <= 1) return new Result(this, 2023, ResultSeverity.Error, "The plan copy has not been saved.");
			CommonPlanCopy common = (CommonPlanCopy)CommonPlanCopy;
			CopyStatus = status;
			Result result = Database.InOneTransaction(delegate
			{
				Result r = common.ResolveCodes();
				if (r.HasFailed) return r;
				r = common.UpdateCommonPlanCopy();
				if (r.HasFailed) return r;
				return WriteLog(action);
			});
			if (result.HasFailed) common.LoadByKey();
			else LogComments = "";
			return result;
		}

		/// <summary>Writes a line of the copy's log: the action, the copy's status and place.</summary>
		private Result WriteLog(string action)
		{
			PlanCopyLog log = (PlanCopyLog)ServerApplication.NewComponent(typeof(IPlanCopyLog), CurrentUser);
			log.PlanCopy = this;
			log.Action = action;
			log.CopyStatus = CopyStatus;
			log.CopyStatusDateTime = CopyStatusDateTime;
			log.TakeLocation(CurrentLocation);
			log.Comments = LogComments;
			User user = CurrentUser as User;
			log.UserName = user == null ? "" : user.UserName;
			log.LogDateTime = DateTime.Now;
			return log.AddLog();
		}
		#endregion
	}

	/// <summary>
	/// As a component, the collection stands for the copies of the application whose key it
	/// holds (ProjectApplication).
	/// </summary>
	public partial class PlanCopyCollection : IComponent
	{
		private bool m_loaded;
		private bool m_processCollections;

		#region Filters
		/// <summary>The key of the project application whose copies are loaded.</summary>
		public int ProjectApplication { get { return Filter<int>(); } set { SetFilter(value); } }
		#endregion

		/// <summary>
		/// Loads the copies of the project application set in ProjectApplication (those of its
		/// application row); without one, the rows the other filters select.
		/// </summary>
		public override Result Load()
		{
			int key = ProjectApplication;
			if (key <= 1) return base.Load();
			return LoadWhere("applicationkey = (SELECT applicationkey FROM projectapplication WHERE projectapplicationkey = @p0)", key);
		}

		public override Result LoadWhere(string where, params object[] parms)
		{
			Result result = base.LoadWhere(where, parms);
			m_loaded = result.IsSuccess;
			return result;
		}

		#region IComponent
		bool IComponent.IsLoaded { get { return m_loaded; } }
		int IComponent.Key { get { return ProjectApplication; } set { ProjectApplication = value; } }
		object IComponent.PrimaryKey { get { return ProjectApplication; } set { ProjectApplication = Converter.CastToInt(value); } }
		bool IComponent.ProcessCollectionsRecursively { get { return m_processCollections; } set { m_processCollections = value; } }
		Result IComponent.CopyFrom(IComponent other)
		{
			return CopyFrom(other as IComponentCollection);
		}
		#endregion
	}

	public partial class PlanCopyStatus : BusinessComponent, IPlanCopyStatus
	{
		#region Properties
		public int PlanCopyStatusKey { get { return Get<int>(); } set { Set(value); } }
		public CopyStatus CopyStatus { get { return Get<CopyStatus>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		#endregion

		/// <summary>The text of a copy status; its name when it has no row.</summary>
		public static string DescriptionOf(CopyStatus status, object user)
		{
			if (status == CopyStatus.None) return "";
			PlanCopyStatus row = (PlanCopyStatus)ServerApplication.NewComponent(typeof(IPlanCopyStatus), user);
			row.CopyStatus = status;
			Result result = row.Load();
			return result.IsSuccess && !result.IsNoDataFound ? row.Description : status.ToString();
		}
	}

	public partial class PlanCopyLog : BusinessComponent, IPlanCopyLog
	{
		#region Properties
		public int PlanCopyLogKey { get { return Get<int>(); } set { Set(value); } }
		public IPlanCopy PlanCopy { get { return Ref<IPlanCopy>(); } set { SetRef(value); } }
		public string Action { get { return Get<string>(); } set { Set(value); } }
		public CopyStatus CopyStatus { get { return Get<CopyStatus>(); } set { Set(value); } }
		[NotStored]
		public string CopyStatusDescription { get { return PlanCopyStatus.DescriptionOf(CopyStatus, CurrentUser); } }
		public DateTime CopyStatusDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		/// <summary>Where the copy was left.</summary>
		public IPlanLocation Location { get { return Ref<IPlanLocation>(); } }
		public string Comments { get { return Get<string>(); } set { Set(value); } }
		public string UserName { get { return Get<string>(); } set { Set(value); } }
		public DateTime LogDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		#endregion

		internal void TakeLocation(IPlanLocation location)
		{
			SetRef(location, "Location");
		}

		/// <summary>Saves the line as a new row (for its plan copy).</summary>
		internal Result AddLog()
		{
			return Add();
		}
	}

	public partial class PlanCopyLogCollection : ComponentCollection<PlanCopyLog>, IPlanCopyLogCollection
	{
	}
}
