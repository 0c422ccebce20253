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
	/// This relationship editor page shares the project application viewer applet with the planning
	/// editor.
	/// </summary>
	public class ProjApplViewerRelationShipEditor : Welririx.UI.Web.Controls.Page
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
            // Applet is assigned here and again in InitializeComponent; change both together,
            // because the second assignment wins.
            this.Applet = "Welririx.CDR.Project.ProjApplicationViewerApplet";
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
            this.Applet = "Welririx.CDR.Project.ProjApplicationViewerApplet";
            this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
