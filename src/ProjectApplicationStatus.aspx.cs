using System;
using System.ComponentModel;
using Welririx.Core; 
using Welririx.UI.Web; 
using Welririx.UI.Web.Controls; 
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// ProjectApplication
	/// </summary>
	public class ProjectApplicationStatus : Page
	{
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.TextButton tbBeginMsg;
		protected Welririx.UI.Web.Controls.TextButton tbZoomMsg;
		protected Welririx.UI.Web.Controls.TextButton tbEndMsg;
		protected Welririx.UI.Web.Controls.EditBox ebProcessState;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLProcessStateComments;
		protected Welririx.UI.Web.Controls.Button btCheckStatus;
		protected Welririx.UI.Web.Controls.NavigationBar nbApplicationStatus;

		/// <summary>
		/// Empty; the status screen is filled by its applet, not by this page.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put usery code to intialize page here
		}

		#region Web Form Designer generated code
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so the title and handlers are in place
			// before the base page initialises.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
            tbBeginMsg.Click += new System.EventHandler(tbBeginMsg_Click); 
			this.HeaderTitle = "Project Application Status";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

        private void tbBeginMsg_Click(object sender, EventArgs e)
        {
        }
	}
}
