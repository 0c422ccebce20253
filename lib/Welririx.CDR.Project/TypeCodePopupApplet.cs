using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Search;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// A picker of the codes of an application type (with no type, 1 or less or none given, those
	/// of every type), narrowed by the start of their code. It answers the parent's callback with
	/// its grid, the code picked as the selected key; Cancel closes it with no answer.
	/// </summary>
	public abstract class TypeCodePopupApplet : SearchApplet
	{
		private const string m_TYPEKEY = "ApplicationTypeKey";

		protected TypeCodePopupApplet()
		{
			SearchPerformToWindow = true;
		}

		/// <summary>The user control of the picker, under PagePath.</summary>
		protected abstract string PopupView { get; }
		/// <summary>The object path of the code listed ("StatusCodeLink.StatusCode.Code").</summary>
		protected abstract string CodePath { get; }
		/// <summary>The object path of the key of the code's application type.</summary>
		protected abstract string TypeKeyPath { get; }

		protected override string PageUrl
		{
			get { return PagePath + "/" + PopupView; }
		}

		/// <summary>The application type whose codes are listed; 1 or less: all.</summary>
		protected int ApplicationTypeKey
		{
			get { return Converter.CastToInt(GetStateValue(m_TYPEKEY)); }
			set { SaveStateValue(m_TYPEKEY, value); }
		}

		/// <summary>
		/// Shows the codes of the application type of that key (an int; null or anything else,
		/// every type's).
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
		/// The codes of the form's criteria, of the application type (when one is given).
		/// </summary>
		protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
		{
			if (wheres == null) wheres = new DBOperativeCollection();
			wheres.Add(new IDOperativeByCommonID("CDR.Project", CodePath, ComparisonOperator.IsNot, "null"));
			if (ApplicationTypeKey > 1)
			{
				wheres.Add(new IDOperativeByCommonID("CDR.Project", TypeKeyPath, ComparisonOperator.Equals, ApplicationTypeKey));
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
