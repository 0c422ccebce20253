using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The job estimation picker: lists the estimations (EstimatedValuation) for the application
	/// type the parent passes (and those for any type), narrowed by the start of their name, and
	/// answers the parent's callback with its results grid and the row picked (the estimation's
	/// key and name). Cancel closes it with no answer.
	/// </summary>
	public class ProjEstimatedValuationPopupApplet : SearchApplet
	{
		private const string m_GRID = "_ctl0_gdSearch";

		/// <summary>
		/// Full constructor
		/// </summary>
		public ProjEstimatedValuationPopupApplet() : base()
		{
		}

		#region Properties
		/// <summary>The key of the application type whose estimations are listed; 1 or less: any.</summary>
		protected int ApplicationTypeKey
		{
			get { return Converter.CastToInt(GetStateValue("ApplicationTypeKey")); }
			set { SaveStateValue("ApplicationTypeKey", value); }
		}
		#endregion

		#region Views
		public override Result InitView()
		{
			return base.InitView(true, PagePath + "/ProjEstimatedValuationPopup.ascx");
		}

		/// <summary>
		/// Opened as a picker, for the estimations of an application type.
		/// </summary>
		public Result InitView(bool isPopup, object applicationTypeKey)
		{
			ApplicationTypeKey = Converter.CastToInt(applicationTypeKey);
			return InitView();
		}

		/// <summary>
		/// Lists the estimations when the popup opens.
		/// </summary>
		protected override Result InitialLoad()
		{
			return PerformSearch();
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue("ApplicationTypeKey");
		}
		#endregion

		#region Events
		/// <summary>
		/// Searches the estimations of the type (and of no type) with the form's criteria.
		/// </summary>
		public override Result PerformSearch()
		{
			SqlBuilder builder = new SqlBuilder();
			builder.AddTableToQuery("CDR.Project", "EstimatedValuation");
			builder.AddOrderBy(new IDOperative("CDR.Project", "EstimatedValuation.Name"));
			DBOperativeCollection where = new DBOperativeCollection();
			if (ApplicationTypeKey > 1)
			{
				DBOperativeCollection type = new DBOperativeCollection();
				type.Add(new IDOperativeByCommonID("CDR.Project", "EstimatedValuation.ApplicationType", ComparisonOperator.Equal, ApplicationTypeKey));
				type.Add(new IDOperativeByCommonID("CDR.Project", "EstimatedValuation.ApplicationType", ComparisonOperator.IsNull, null));
				where.Add(new IDOpNestCollection(type, Concatinator.Or, Concatinator.And));
			}
			return PerformSearch(where, false, builder);
		}

		/// <summary>
		/// Closes the popup with the grid and the row picked.
		/// </summary>
		public Result OnSelect()
		{
			GridState gs = GetControlValue(m_GRID) as GridState;
			if (gs == null || gs.SelectedRows.Count == 0)
			{
				OpenMessageBox(LoadLocalString("GridEntryMustBeSelected"));
				return Result.NoDataFound;
			}
			return CloseView(gs);
		}

		public Result OnCancel()
		{
			return CloseView();
		}
		#endregion
	}
}
