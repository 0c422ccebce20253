using System;
using System.Collections;
using System.Text;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Changes the state (status code) of the applications selected in the bulk state change
	/// search, all at once: the new state, the reason and the comments go into the status log of
	/// each application (ProjBulkChangeState.aspx). A state that the type of one of them does not
	/// allow changes none of them.
	/// </summary>
	public class ProjBulkChangeStateApplet : ChildVisualApplet
	{
		#region Constants
		private const string m_APPROJ = "ProjectApplication";
		private const string m_STATLOG = "StatusLog";
		private const string m_KEYS = "ApplicationKeys";
		#endregion

		public ProjBulkChangeStateApplet() : base()
		{
		}

		#region Properties
		protected override string PageUrl
		{
			get { return PagePath + "/ProjBulkChangeState.aspx"; }
		}

		/// <summary>The keys of the applications whose state changes.</summary>
		private ArrayList ApplicationKeys
		{
			get { return GetStateValue(m_KEYS) as ArrayList ?? new ArrayList(); }
			set { SaveStateValue(m_KEYS, value); }
		}
		#endregion

		#region Start
		protected override Result SetDefaultValues()
		{
			Result result = base.SetDefaultValues();
			CompList.Add(NewComponent("Welririx.CDR.Project.ProjectApplication"), m_APPROJ);
			CompList.Add(NewComponent("Welririx.CDR.Project.StatusLog"), m_STATLOG);
			return result;
		}

		/// <summary>
		/// Shows the page for the applications of the keys (keys of 1 or less stand for none).
		/// </summary>
		public Result InitView(int[] keys)
		{
			ArrayList list = new ArrayList();
			if (keys != null)
			{
				foreach (int key in keys)
				{
					if (key > 1 && !list.Contains(key)) list.Add(key);
				}
			}
			ApplicationKeys = list;
			return OpenModalWindow(PageUrl, 600, 400, "Change Application State");
		}

		/// <summary>
		/// Fills the state list with the status codes, and names the applications that change.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result result = base.InitialLoad();
			DropDownBox states = FindControl("ddbApplicationState") as DropDownBox;
			if (states != null)
			{
				IProjectStatusCodeCollection codes = (IProjectStatusCodeCollection)NewComponent("Welririx.CDR.Project.ProjectStatusCodeCollection");
				result = codes.Load();
				if (result.IsSuccess)
				{
					foreach (IProjectStatusCode code in codes)
					{
						states.AddItem(new DropDownItem { Text = code.Code + " - " + code.Description, Value = code.Code });
					}
				}
			}
			System.Web.UI.WebControls.Label label = FindControl("Label1") as System.Web.UI.WebControls.Label;
			if (label != null) label.Text = "Applications: " + System.Web.HttpUtility.HtmlEncode(ApplicationNumbers());
			return result;
		}
		#endregion

		#region Events
		/// <summary>
		/// Gives every application the state chosen, in one transaction, and logs the change with
		/// the reason and the comments; closes the page when done.
		/// </summary>
		public Result OnChangeStateSave()
		{
			ArrayList keys = ApplicationKeys;
			if (keys.Count == 0) return OpenMessageBox("Select a row from the grid.");
			if (!ValidatePageControls()) return Result.Success;

			IProjectApplication template = (IProjectApplication)CompList.GetByID(m_APPROJ);
			IStatusLog statusLog = (IStatusLog)CompList.GetByID(m_STATLOG);
			template.ProjectApplicationStatus.Code = Converter.CastToString(GetControlValueContaining("ddbApplicationState")).Trim();
			string reason = Converter.CastToString(GetControlValueContaining("ebStateReason")).Trim();
			string comments = Converter.CastToString(GetControlValueContaining("HTMLStatusLogComments")).Trim();
			statusLog.Comments = reason.Length > 0 && comments.Length > 0 ? reason + "<BR><BR>" + comments : reason + comments;
			// As for a single change, each application's type must allow the state (statuscodelink).
			string refused = Converter.CastToString(Database.Scalar(
				"SELECT string_agg(p.applicationnumber, ', ' ORDER BY p.projectapplicationkey) FROM projectapplication p WHERE p.projectapplicationkey = ANY(@p0) AND NOT EXISTS " +
				"(SELECT 1 FROM statuscodelink l JOIN projectstatuscode s ON s.projectstatuscodekey = l.statuscodekey WHERE s.code = @p1 AND l.applicationtypekeykey = p.applicationtypekey)",
				keys.ToArray(typeof(int)), template.ProjectApplicationStatus.Code));
			if (refused.Length > 0) return OpenMessageBox("Invalid Status Code for " + refused + ".");

			Result result = template.UpdateStatusMilestoneForMultipleApplications(keys, statusLog, true);
			if (result.HasFailed)
			{
				OpenMessageBox(result.Description);
				return result;
			}
			OpenMessageBox("The state of " + keys.Count + " application(s) was changed to " + template.ProjectApplicationStatus.Code + ".");
			return CloseModalView(true);
		}
		#endregion

		#region Private implementation
		/// <summary>The numbers of the applications that change, in the order of their keys.</summary>
		private string ApplicationNumbers()
		{
			StringBuilder numbers = new StringBuilder();
			foreach (int key in ApplicationKeys)
			{
				IProjectApplication app = (IProjectApplication)NewComponent("Welririx.CDR.Project.ProjectApplication");
				app.ProjectApplicationKey = key;
				if (app.LoadByKey().IsNoDataFound) continue;
				if (numbers.Length > 0) numbers.Append(", ");
				numbers.Append(app.ApplicationNumber);
			}
			return numbers.ToString();
		}

		protected override void CleanUpStateSettings()
		{
			ClearStateValue(m_KEYS);
			base.CleanUpStateSettings();
		}
		#endregion
	}
}
