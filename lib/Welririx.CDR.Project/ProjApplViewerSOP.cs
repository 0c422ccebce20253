using System;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The page of the viewer that shows the standard operating procedure of the application's
	/// type (ProjApplViewerSOP.aspx); the viewer puts the text into spbStdOpProc.
	/// </summary>
	public class ProjApplViewerSOP : Welririx.UI.Web.Controls.Page
	{
		/// <summary>The box the procedure is shown in.</summary>
		public SubProcessBox spbStdOpProc;
	}
}
