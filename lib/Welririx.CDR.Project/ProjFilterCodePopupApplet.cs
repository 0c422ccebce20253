using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The filter-code picker of the job fields: lists the codes of a group (work types or
	/// occupancy types), narrowed by the start of their code, and answers the parent's callback
	/// with the code the user picked. The parent passes the group, the value that would narrow it
	/// (the application type for work types, the work type for occupancy types) and the field's
	/// current value, whose row is shown selected. The tables link no work type to an application
	/// type and no occupancy type to a work type, so every code of the group is listed.
	/// Cancel closes it with no answer.
	/// </summary>
	public class ProjFilterCodePopupApplet : SearchApplet
	{
		// Control Ids
		private const string m_GRID = "_ctl0_gdSearch";
		private const string m_CODE = "_ctl0_ebCode";
		private const string m_GROUP = "_ctl0_lbGroup";

		/// <summary>
		/// Full constructor
		/// </summary>
		public ProjFilterCodePopupApplet() : base()
		{
		}

		#region Properties
		/// <summary>
		/// The component class whose codes are listed: WorkType or OccupancyType.
		/// </summary>
		protected string CodeClass
		{
			get { return (string)GetStateValue("CodeClass"); }
			set { SaveStateValue("CodeClass", value); }
		}

		/// <summary>
		/// The code the parent's field holds: its row is selected when the list is shown.
		/// </summary>
		protected string CurrentValue
		{
			get { return Converter.CastToString(GetStateValue("CurrentValue")); }
			set { SaveStateValue("CurrentValue", value); }
		}
		#endregion

		#region Views
		/// <summary>
		/// Sets the grid's columns and the search field's path for the group the parent asked for.
		/// </summary>
		public override Result InitView()
		{
			// Occupancy types allowed for an application type and a work type together come with
			// the application type first instead of a group.
			CDRFilterCodeGroupType group = Arguments[0] is CDRFilterCodeGroupType ? (CDRFilterCodeGroupType)Arguments[0] : CDRFilterCodeGroupType.ApplicationWorkTypeOccupancyType;
			string title;
			if (group == CDRFilterCodeGroupType.WorkType || group == CDRFilterCodeGroupType.ApplicationTypeWorkType || group == CDRFilterCodeGroupType.ApplicationWork)
			{
				CodeClass = "WorkType";
				title = "Work Types";
			}
			else if (group == CDRFilterCodeGroupType.OccupancyType || group == CDRFilterCodeGroupType.OccupancyType_NoFilterByWorkType || group == CDRFilterCodeGroupType.ApplicationWorkTypeOccupancyType
				|| group == CDRFilterCodeGroupType.ApplicationTypeOccupancyType || group == CDRFilterCodeGroupType.ApplicationUse)
			{
				CodeClass = "OccupancyType";
				title = "Occupancy Types";
			}
			else
			{
				return new Result(this, 1, ResultSeverity.Error, "The filter code popup does not list the group " + group + ".");
			}
			CurrentValue = Arguments.Length > 2 ? Converter.CastToString(Arguments[2]).Trim() : "";
			GridState gs = new GridState { KeyBind = CodeClass + "." + CodeClass + "Key" };
			gs.AddColumn("gcKey", gs.KeyBind, "Key").Visible = false;
			gs.AddColumn("gcCode", CodeClass + ".Code", "Code");
			gs.AddColumn("gcDescription", CodeClass + ".Description", "Description");
			VContext.ControlValues[m_GRID] = gs;
			VContext.ControlValues[m_GROUP] = title;
			VContext.ControlBinds[m_CODE] = CodeClass + ".Code";
			return base.InitView(true, PagePath + "/ProjFilterCodePopup.ascx");
		}

		/// <summary>
		/// Lists every code of the group when the popup opens, the current one selected.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result result = PerformSearch();
			GridState gs = GetControlValue(m_GRID) as GridState;
			if (gs != null && CurrentValue.Length > 0)
			{
				foreach (GridState.GridRow row in gs.Rows)
				{
					GridState.GridCell cell = row.Cells[CodeClass + ".Code"];
					row.Selected = cell != null && String.Equals(Converter.CastToString(cell.Value), CurrentValue, StringComparison.OrdinalIgnoreCase);
				}
			}
			return result;
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("CodeClass");
			ClearStateValue("CurrentValue");
		}
		#endregion

		#region Events
		/// <summary>
		/// Searches the codes of the group with the form's criteria, in the order of their codes.
		/// </summary>
		public override Result PerformSearch()
		{
			SqlBuilder builder = new SqlBuilder();
			builder.AddTableToQuery("CDR.Project", CodeClass);
			builder.AddOrderBy(new IDOperative("CDR.Project", CodeClass + ".Code"));
			return PerformSearch(new DBOperativeCollection(), false, builder);
		}

		/// <summary>
		/// Closes the popup with the code of the row picked.
		/// </summary>
		public Result OnSelect()
		{
			GridState gs = GetControlValue(m_GRID) as GridState;
			if (gs == null || gs.SelectedRows.Count == 0)
			{
				OpenMessageBox(LoadLocalString("GridEntryMustBeSelected"));
				return Result.NoDataFound;
			}
			GridState.GridCell cell = gs.SelectedRows[0].Cells[CodeClass + ".Code"];
			return CloseView(Converter.CastToString(cell == null ? null : cell.Value));
		}

		/// <summary>
		/// Closes the popup with no answer.
		/// </summary>
		public Result OnCancel()
		{
			return CloseView();
		}
		#endregion
	}
}
