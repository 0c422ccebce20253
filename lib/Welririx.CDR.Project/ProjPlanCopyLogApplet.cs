using System;
using Welririx.Core;
using Welririx.CDR;
using Welririx.UI.Web;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The log history of a plan copy (the status dialog's log column): what was done to the copy
	/// of the key passed, with the status and place it was left in, the comments, who and when.
	/// </summary>
	public class ProjPlanCopyLogApplet : ChildVisualApplet
	{
		#region Constants
		private const string WINDOW_TITLE = "Plan Copy Log";
		private const string PLANCOPY = "PlanCopy";
		private const string PLANCOPYLOGS = "PlanCopyLogs";
		private const string PLANCOPYMONIKER = "Welririx.CDR.Project.PlanCopy";
		#endregion

		public ProjPlanCopyLogApplet() : base()
		{
		}

		protected override string PageUrl
		{
			get { return PagePath + "/ProjPlanCopyLog.aspx"; }
		}

		/// <summary>Shows the log of the copy of that key.</summary>
		public override Result InitView(object key)
		{
			IPlanCopy copy = (IPlanCopy)NewComponent(PLANCOPYMONIKER);
			if (copy == null) return new Result(this, 3002, ResultSeverity.Error, "Could not create an instance of " + PLANCOPYMONIKER);
			copy.PlanCopyKey = Converter.CastToInt(UnwrapArray(key));
			Result result = copy.LoadByKey();
			if (result.HasFailed) return result;
			if (result.IsNoDataFound)
			{
				OpenMessageBox("The plan copy no longer exists.");
				return result;
			}
			CompList.Add(copy, PLANCOPY);
			CompList.Add(copy.Logs, PLANCOPYLOGS);
			return OpenModalWindow(PageUrl, 720, 400, WINDOW_TITLE);
		}

		public Result OnClosePlanCopyLog()
		{
			return CloseModalView();
		}
	}
}
