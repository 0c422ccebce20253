using System;
using System.Collections.Generic;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CDR;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The viewer's "Change copy information": lists the plan copies of the application
	/// (ProjPlanCopyEdit.aspx) and gives the selected ones the copy ID, version, kind, place
	/// (with its date) and status entered, each only where its check box is ticked. Each copy is
	/// saved with a line of its log. A place that holds one copy at a time (IsSinglePlan) takes
	/// a single selected copy, and only when no other copy is there.
	/// </summary>
	public class ProjPlanCopyEditApplet : ChildVisualApplet
	{
		#region Constants
		private const string WINDOW_TITLE = "Edit Plan Copy Information";
		private const string APPLICATION = "ProjectApplication";
		private const string PLANCOPIES = "PlanCopies";
		private const string PLANCOPY = "PlanCopy";
		private const string PLANCOPYMONIKER = "Welririx.CDR.Project.PlanCopy";
		#endregion

		public ProjPlanCopyEditApplet() : base()
		{
		}

		protected override string PageUrl
		{
			get { return PagePath + "/ProjPlanCopyEdit.aspx"; }
		}

		#region Views
		/// <summary>
		/// Lists the copies of the application the viewer passes, with an empty copy whose fields
		/// the page edits.
		/// </summary>
		public override Result InitView(object projApplication)
		{
			Result result = Result.Success;
			IProjectApplication application = projApplication as IProjectApplication;
			if (application == null) return new Result(this, 1, ResultSeverity.Error, "No project application to change the plan copies of.");
			try
			{
				CompList.Add(application, APPLICATION);
				CompList.Add(application.PlanCopies, PLANCOPIES);
				IPlanCopy template = (IPlanCopy)NewComponent(PLANCOPYMONIKER);
				if (template == null) return new Result(this, 3002, ResultSeverity.Error, "Could not create an instance of " + PLANCOPYMONIKER);
				CompList.Add(template, PLANCOPY);
				result = OpenModalWindow(PageUrl, 780, 431, WINDOW_TITLE);
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
			}
			return result;
		}

		/// <summary>The place's date defaults to the time the page first shows.</summary>
		protected override Result InitialLoad()
		{
			Result result = base.InitialLoad();
			IPlanCopy template = (IPlanCopy)CompList.GetByID(PLANCOPY);
			if (template != null && template.CurrentLocationDateTime == NullDefault.DateTimeDefault)
			{
				template.CurrentLocationDateTime = DateTime.Now;
			}
			return result;
		}
		#endregion

		#region Events
		/// <summary>
		/// A single selected copy fills the fields with its values (and the Copy box with its
		/// number); another selection leaves them.
		/// </summary>
		public Result OnSelectGrid()
		{
			List<IPlanCopy> selected = SelectedCopies();
			if (selected.Count == 1)
			{
				IPlanCopy copy = selected[0];
				SetControlValue("ebCopyNo", copy.CopyNumber);
				SetControlValue("ebCopyId", copy.CopyId);
				SetControlValue("ebVersion", copy.Version);
				SetControlValue("ebType", copy.PlanCopyType.Code);
				SetControlValue("ebLocation", copy.CurrentLocation.Code);
				SetControlValue("ebLocationDate", copy.CurrentLocationDateTime == NullDefault.DateTimeDefault ? (object)DateTime.Now : copy.CurrentLocationDateTime);
				SetControlValue("ddbCopyStatus", copy.CopyStatus.ToString());
			}
			return Result.Success;
		}

		/// <summary>
		/// Gives the selected copies the ticked fields and saves each; stops at the first that
		/// fails (its values are read back as saved).
		/// </summary>
		public Result OnSavePlanCopy()
		{
			Result result = Result.Success;
			IPlanCopy template = (IPlanCopy)CompList.GetByID(PLANCOPY);
			List<IPlanCopy> selected = SelectedCopies();
			if (template == null || !ValidatePageControls() || !ValidatePlanCopy(template, selected)) return result;

			foreach (IPlanCopy copy in selected)
			{
				if (Ticked("cbCopyId")) copy.CopyId = template.CopyId;
				if (Ticked("cbVersion")) copy.Version = template.Version;
				if (Ticked("cbType")) copy.PlanCopyType.Code = template.PlanCopyType.Code;
				if (Ticked("cbLocation"))
				{
					copy.CurrentLocation.Code = template.CurrentLocation.Code;
					copy.CurrentLocationDateTime = copy.CurrentLocation.Code.Trim().Length > 0 ? template.CurrentLocationDateTime : NullDefault.DateTimeDefault;
				}
				if (Ticked("cbStatus"))
				{
					CopyStatus status = (CopyStatus)Converter.ChangeType(Converter.CastToString(GetControlValue("ddbCopyStatus")), typeof(CopyStatus));
					if (status != copy.CopyStatus)
					{
						copy.CopyStatus = status;
						copy.CopyStatusDateTime = DateTime.Now;
					}
				}
				result += copy.UpdatePlanCopy();
				if (result.HasFailed) break;
			}
			return result;
		}

		/// <summary>Saves, and closes the page when the save succeeded.</summary>
		public Result OnSavePlanCopyClose()
		{
			int said = Messages.Count;
			Result result = OnSavePlanCopy();
			if (result.IsSuccess && Messages.Count == said) result = OnClosePlanCopy();
			return result;
		}

		public Result OnClosePlanCopy()
		{
			return CloseModalView();
		}
		#endregion

		#region Private implementation
		/// <summary>The copies of the selected rows of the grid.</summary>
		private List<IPlanCopy> SelectedCopies()
		{
			List<IPlanCopy> list = new List<IPlanCopy>();
			GridState grid = GetControlValue("gPlanCopy") as GridState;
			IPlanCopyCollection copies = (IPlanCopyCollection)CompList.GetByID(PLANCOPIES);
			if (grid == null || copies == null) return list;
			foreach (GridState.GridRow row in grid.SelectedRows)
			{
				GridState.GridCell cell = row.Cells["PlanCopyKey"];
				int key = cell == null ? 0 : Converter.CastToInt(cell.Value);
				foreach (IPlanCopy copy in copies)
				{
					if (key > 1 && copy.PlanCopyKey == key) list.Add(copy);
				}
			}
			return list;
		}

		private bool Ticked(string checkBoxId)
		{
			return Converter.CastToBool(GetControlValue(checkBoxId));
		}

		/// <summary>
		/// With the place ticked and given: its date is required, and a place that holds one copy
		/// at a time takes one selected copy when no other copy is there.
		/// </summary>
		private bool ValidatePlanCopy(IPlanCopy template, List<IPlanCopy> selected)
		{
			bool valid = true;
			string code = template.CurrentLocation.Code.Trim();
			if (!Ticked("cbLocation") || code.Length == 0) return valid;

			if (template.CurrentLocationDateTime == NullDefault.DateTimeDefault)
			{
				SetValidationMessage("ebLocationDate", "Location Date is required.");
				valid = false;
			}

			PlanLocation location = (PlanLocation)NewComponent<IPlanLocation>();
			Result found = location.LoadByCode(code);
			if (found.IsSuccess && !found.IsNoDataFound && location.IsSinglePlan)
			{
				bool inUse = selected.Count > 1;
				foreach (IPlanCopy copy in selected)
				{
					ICommonPlanCopy probe = NewComponent<ICommonPlanCopy>();
					probe.CommonPlanCopyKey = copy.CommonPlanCopy.CommonPlanCopyKey;
					probe.CurrentLocation.Code = code;
					if (probe.IsLocationInUse()) inUse = true;
				}
				if (inUse)
				{
					SetValidationMessage("ebLocation", "Location is in use");
					valid = false;
				}
			}
			return valid;
		}
		#endregion
	}
}
