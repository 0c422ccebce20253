/*
 * Code-behind for the deposits page: OnInit subscribes Page_Load to the Load event, and both the
 * setup step and that handler set the same HeaderTitle text.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core.Security;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project {
	public class ProjViewDeposits : Welririx.UI.Web.Controls.Page {
		protected Welririx.UI.Web.Controls.NavigationBar NBProjViewDeposits;

	
	
		private void Page_Load(object sender, System.EventArgs e) {
			base.HeaderTitle = "ProjectApplicationApplet";
		}

		#region Web Form Designer generated code
		
		protected override void OnInit(System.EventArgs e) {
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs first, so Page_Load is already subscribed by the time the
			// page's Load event fires.
			base.OnInit(e);
		}
		
		
		private void InitializeComponent() {
			base.HeaderTitle = "ProjectApplicationApplet";
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion

	}
}
