using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The status code picker of the change of status: lists the status codes an application type
	/// allows (its status code links; with no type, 1 or less, every link), narrowed by the start
	/// of their code, and answers the parent's callback with its grid, the code picked as the
	/// selected key. Cancel closes it with no answer.
	/// </summary>
	public class ProjStatusCodePopupApplet : SearchApplet
	{
		private const string m_TYPEKEY = "ApplicationTypeKey";

		public ProjStatusCodePopupApplet()
		{
			SearchPerformToWindow = true;
		}

		protected override string PageUrl
		{
			get { return PagePath + "/ProjStatusCodePopup.ascx"; }
		}

		/// <summary>The application type whose status codes are listed; 1 or less: all.</summary>
		protected int ApplicationTypeKey
		{
			get { return Converter.CastToInt(GetStateValue(m_TYPEKEY)); }
			set { SaveStateValue(m_TYPEKEY, value); }
		}

		/// <summary>
		/// Shows the codes of the application type of that key (an int; anything else, all codes).
		/// </summary>
		public Result InitView(bool modal, object applicationTypeKey)
		{
			ApplicationTypeKey = Converter.CastToInt(UnwrapArray(applicationTypeKey));
			return base.InitView(modal, PageUrl);
		}

		/// <summary>Lists the codes when the picker is shown.</summary>
		protected override Result InitialLoad()
		{
			return PerformSearch();
		}

		/// <summary>
		/// The codes of the form's criteria, linked to the application type (when one is given).
		/// </summary>
		protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			if (wheres == null) wheres = new DBOperativeCollection();
			wheres.Add(new IDOperativeByCommonID("CDR.Project", "StatusCodeLink.StatusCode.Code", ComparisonOperator.IsNot, "null"));
			if (ApplicationTypeKey > 1)
			{
				wheres.Add(new IDOperativeByCommonID("CDR.Project", "StatusCodeLink.ApplicationTypeKey.ApplicationTypeKey", ComparisonOperator.Equals, ApplicationTypeKey));
			}
			UseDistinctSelect = true;
			return base.PerformSearch(wheres, substitute);
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue(m_TYPEKEY);
		}
	}
}
