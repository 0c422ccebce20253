using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The picker of a formula (a method the program calls by key, Welririx.Core.Handler): lists
	/// the handlers, narrowed by the start of their method's name, and answers the parent with its
	/// results grid, whose SelectedKey is the key of the handler picked and whose "dispName" column
	/// is its name. Cancel closes it with no answer. The detail set-up passes true (a picker), the
	/// class the formula is about, the use of the formula, a key (-1: none) and the title.
	/// </summary>
	public class ProjFeeSetupCalcIDPopupApplet : SearchApplet
	{
		public ProjFeeSetupCalcIDPopupApplet() : base()
		{
		}

		#region Views
		public override Result InitView()
		{
			return base.InitView(true, PagePath + "/ProjFeeSetupCalcIDPopup.ascx");
		}

		public Result InitView(bool popup, string className, string use, int key, string title, int a, int b, int c)
		{
			DefaultTitle = title;
			return InitView();
		}

		/// <summary>Lists every formula when the popup opens.</summary>
		protected override Result InitialLoad()
		{
			return PerformSearch();
		}
		#endregion

		#region Events
		/// <summary>Searches the handlers with the form's criteria; the query's root is Handler.</summary>
		public override Result PerformSearch()
		{
			SqlBuilder builder = new SqlBuilder();
			builder.AddTableToQuery("Core", "Handler");
			builder.AddOrderBy(new IDOperative("Core", "Handler.MethodName"));
			return PerformSearch(new DBOperativeCollection(), false, builder);
		}
		#endregion
	}
}
