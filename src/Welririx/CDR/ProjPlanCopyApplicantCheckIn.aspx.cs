/*
 * Code-behind for the applicant check-in page, whose path the check-in applet builds from
 * PagePath. Its protected fields are the page's markup controls, and gPlanCopy, ebLocation,
 * ebStatusDate and htmlComments are the names that applet reads for the grid selection, location,
 * status date and log comments.
 */
namespace Welririx.CDR 
{
	using System;
	using Welririx.Core;
	using Welririx.UI.Web;
	using Welririx.UI.Web.Events;
	using Welririx.UI.Web.Controls;
	using Welririx.CDR.Project;

	public class ProjPlanCopyApplicantCheckIn : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar nbPlanCopyEdit;
		protected Welririx.UI.Web.Controls.Grid gPlanCopy;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.Button button3;
		protected Welririx.UI.Web.Controls.EditBox ebLocation;
		protected Welririx.UI.Web.Controls.EditBox ebStatusDate;
		protected Welririx.UI.Web.Controls.DropDownItem ddiCheckedIn;
		protected Welririx.UI.Web.Controls.DropDownItem ddiReviewer;
		protected Welririx.UI.Web.Controls.DropDownItem ddiApplicant;
		protected Welririx.UI.Web.Controls.DropDownItem ddiOutsource;
		protected Welririx.UI.Web.Controls.GridColumn gcPlanCopyId;
		protected Welririx.UI.Web.Controls.GroupBox gbComments;
		protected Welririx.UI.Web.Controls.HTMLComments htmlComments;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.GroupBox PageGroupBox;
	
		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent attaches Page_Load before base.OnInit runs, so the handler is
		/// registered before the Load event fires.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		
		/// <summary>
		/// The Load handler has no body, so loading runs only the base Page behaviour.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}		
	}
}
