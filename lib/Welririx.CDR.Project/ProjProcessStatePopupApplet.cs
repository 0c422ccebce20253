using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The milestone picker: lists the process states (milestones) of an application type in the
	/// order of its process (with no type, 1 or less or none given, those of every type), narrowed
	/// by the start of their code, with the status each gives. It answers the parent's callback
	/// with its grid: the milestone's code is the selected key, its key is in the column bound to
	/// ApplicationProcessState.ProcessStateKey. Cancel closes it with no answer.
	/// </summary>
	public class ProjProcessStatePopupApplet : SearchApplet
	{
		private const string m_TYPEKEY = "ApplicationTypeKey";

		public ProjProcessStatePopupApplet()
		{
			SearchPerformToWindow = true;
		}

		protected override string PageUrl
		{
			get { return PagePath + "/ProjProcessStatePopup.ascx"; }
		}

		/// <summary>The application type whose milestones are listed; 1 or less: all.</summary>
		protected int ApplicationTypeKey
		{
			get { return Converter.CastToInt(GetStateValue(m_TYPEKEY)); }
			set { SaveStateValue(m_TYPEKEY, value); }
		}

		/// <summary>
		/// Shows the milestones of the application type of that key (an int; null or anything
		/// else, every type's).
		/// </summary>
		public Result InitView(bool modal, object applicationTypeKey)
		{
			ApplicationTypeKey = Converter.CastToInt(UnwrapArray(applicationTypeKey));
			return base.InitView(modal, PageUrl);
		}

		/// <summary>Lists the milestones when the picker is shown.</summary>
		protected override Result InitialLoad()
		{
			return PerformSearch();
		}

		/// <summary>
		/// The milestones of the form's criteria, of the application type (when one is given).
		/// </summary>
		protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			if (wheres == null) wheres = new DBOperativeCollection();
			wheres.Add(new IDOperativeByCommonID("CDR.Project", "ApplicationProcessState.Code", ComparisonOperator.IsNot, "null"));
			if (ApplicationTypeKey > 1)
			{
				wheres.Add(new IDOperativeByCommonID("CDR.Project", "ApplicationProcessState.ApplicationType.ApplicationTypeKey", ComparisonOperator.Equals, ApplicationTypeKey));
			}
			return base.PerformSearch(wheres, substitute);
		}

		protected override void CleanUpStateSettings()
		{
			base.CleanUpStateSettings();
			ClearStateValue(m_TYPEKEY);
		}
	}
}
