using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The picker of a valuation set-up: lists the set-ups (Welririx.CDR.ValuationSetup) by use
	/// group, construction type and modifier, narrowed by the start of those codes, and answers the
	/// parent with its results grid, whose column "ValuationSetup.ValuationSetupKey" holds the key
	/// of the row picked. Cancel closes it with no answer.
	/// </summary>
	public class ProjValuationSetupPopupApplet : SearchApplet
	{
		public ProjValuationSetupPopupApplet() : base()
		{
		}

		#region Views
		public override Result InitView()
		{
			return base.InitView(true, PagePath + "/ProjValuationSetupPopup.ascx");
		}

		/// <summary>Lists every set-up when the popup opens.</summary>
		protected override Result InitialLoad()
		{
			return PerformSearch();
		}
		#endregion

		#region Events
		/// <summary>
		/// Searches the set-ups with the form's criteria; the query's root is ValuationSetup.
		/// </summary>
		public override Result PerformSearch()
		{
			SqlBuilder builder = new SqlBuilder();
			builder.AddTableToQuery("CDR", "ValuationSetup");
			builder.AddOrderBy(new IDOperative("CDR", "ValuationSetup.Code"));
			return PerformSearch(new DBOperativeCollection(), false, builder);
		}
		#endregion
	}
}
