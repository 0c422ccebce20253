using System;
using Welririx.Core;
using Welririx.Search;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The picker of a formula (a method the program calls by key, Welririx.Core.Handler): lists
	/// the handlers, narrowed by the start of their method's name, and answers the parent with its
	/// results grid, whose SelectedKey is the key of the handler picked and whose "dispName" column
	/// is its name. Cancel closes it with no answer. The detail set-up passes true (a picker), the
	/// class the formula is about, the use of the formula, a key (-1: none) and the title.
	/// </summary>
	public class ProjFeeSetupCalcIDPopupApplet : ListPopupApplet
	{
		protected override string PopupView { get { return "ProjFeeSetupCalcIDPopup.ascx"; } }
		protected override string RootNamespace { get { return "Core"; } }
		protected override string Root { get { return "Handler"; } }
		protected override string OrderBy { get { return "Handler.MethodName"; } }

		public Result InitView(bool popup, string className, string use, int key, string title, int a, int b, int c)
		{
			DefaultTitle = title;
			return InitView();
		}
	}
}
