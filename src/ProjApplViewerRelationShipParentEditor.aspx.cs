using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The class name ends in "Parent" while the file name puts Parent before Editor; the .aspx
	/// Inherits attribute must match the class name.
	/// </summary>
	public class ProjApplViewerRelationShipEditorParent : Welririx.UI.Web.Controls.Page
	{
		protected GroupBox GroupBox1;
		protected NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.Button button3;
		protected EditBox ebAppNo;
		protected GroupBox GroupBox2;
		protected HTMLComments HTMLComments1;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
            // Applet is assigned here and again in InitializeComponent; keep them the same,
            // because the later assignment decides.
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
