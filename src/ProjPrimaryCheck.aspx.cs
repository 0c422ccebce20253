using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Web;
using Welririx.Core.SystemAdmin;
using Welririx.CDR;
using Welririx.CDR.Project;

namespace Welririx.CDR.Project {
	/// <summary>
	///		Summary description for ProjPrimaryCheck.
	/// </summary>
	public class ProjPrimaryCheck : Welririx.UI.Web.Controls.Page {
		protected System.Web.UI.WebControls.Label Label1;
		protected GroupBox GroupBox1;
		protected Button button1;
		protected NavigationBar NavigationBar1;
	
		private void Page_Load(object sender, System.EventArgs e) 
		{
		}
		#region Web Form Designer generated code
		
		/// <summary>
		///		OnInit
		/// </summary>
		/// <param name="e"> The event class</param>
		protected override void OnInit( System.EventArgs e) 
		{
			// InitializeComponent sets the header title and Load handler before the base page
			// initializes.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {
			HeaderTitle = "Primary Applicant Confirmation";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
