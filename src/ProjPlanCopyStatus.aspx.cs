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
	///		Summary description for ProjPlanCopyStatus.
	/// </summary>
	public class ProjPlanCopyStatus : Welririx.UI.Web.Controls.Page {
		protected NavigationBar nbPlanCopyEdit;
		protected Grid gPlanCopy;
		protected Button button1;
		protected Button button2;
		protected Button button3;
		protected DropDownItem ddiCheckedIn;
		protected DropDownItem ddiReviewer;
		protected DropDownItem ddiApplicant;
		protected DropDownItem ddiOutsource;
		protected GridColumn gcPlanCopyId;
		protected GridColumn gcLogHistory;
		protected GroupBox PageGroupBox;
	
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
			// InitializeComponent runs before base.OnInit so the Load handler is attached before
			// the base page starts its own initialization.
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent() {    
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion
	}
}
