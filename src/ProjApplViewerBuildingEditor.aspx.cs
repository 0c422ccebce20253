using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// This editor page is bound to the building application viewer applet, not the project applet
	/// the other viewer editors use.
	/// </summary>
	public class ProjApplViewerBuildingEditor : Welririx.UI.Web.Controls.Page
	{
		protected GroupBox GroupBox1;
		protected GroupBox GroupBox2;
		protected EditBox ebAppNo;
		protected HTMLComments HTMLComments1;
		protected NavigationBar NavigationBar1;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
            // Applet is set again in InitializeComponent; both must name the same applet, or the
            // later assignment wins.
            this.Applet = "Welririx.CDR.Project.BldgApplicationViewerApplet";
            //
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
             this.Applet = "Welririx.CDR.Project.BldgApplicationViewerApplet";
            this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
