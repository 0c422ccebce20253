/*
 * Code-behind for the Change Application Status/Milestone page, declaring its edit boxes, group
 * boxes, comment control and navigation bar; it sets HeaderTitle during OnInit and again on Load.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.SessionState;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	public class ProjChangeMultiStatusMilestone : Welririx.UI.Web.Controls.Page
	{
		#region Web Form Designer generated code
		protected Welririx.UI.Web.Controls.EditBox ebProcessStatus;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLStatusLogComments;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox3;
		protected Welririx.UI.Web.Controls.EditBox ebApplicationStatus;
		protected Welririx.UI.Web.Controls.NavigationBar NBBldgChangeMultiStatusMilestone;

		private void Page_Load(object sender, System.EventArgs e)
		{
			HeaderTitle = "Change Application Status/Milestone";	
		}

		protected override void OnInit(EventArgs e)
		{

			// InitializeComponent runs before base.OnInit, so the title and the Load handler are
			// set first.
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{    
			HeaderTitle = "Change Application Status/Milestone";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

	}
}
