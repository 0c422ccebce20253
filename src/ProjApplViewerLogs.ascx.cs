/*
 * Code-behind for a user control that declares the log viewer's controls as protected fields and
 * wires only its load step. ASP.NET fills each field from the markup control with the same ID, and
 * any field whose ID the markup lacks stays null. OnInit calls InitializeComponent, which
 * subscribes Page_Load to Load. Page_Load and the four TextChanged handlers all have empty bodies,
 * so beyond the field declarations and that one subscription the class adds no behavior.
 */
namespace Welririx.CDR.Project
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;

	public class ProjApplViewerLogs : System.Web.UI.UserControl
	{
		/// <summary>
		/// These field names are the same as those in the employees and address tab classes. A
		/// field is bound only when this control's markup uses the same ID, so renaming a field
		/// without renaming its markup ID leaves the field null.
		/// </summary>
		protected System.Web.UI.WebControls.TextBox TextBox1;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.UserControlContainer uccAddress;
		protected Welririx.UI.Web.Controls.EditBox ebLocation;
		protected Welririx.UI.Web.Controls.Grid gReviews;
		protected Welririx.UI.Web.Controls.Grid gInspections;
		protected Welririx.UI.Web.Controls.EditBox ebProcessStatus;
		protected Welririx.UI.Web.Controls.EditBox ebState;
		protected Welririx.UI.Web.Controls.GridColumn gcApplicantCapacity;
		protected Welririx.UI.Web.Controls.GridColumn gcApplicantCapacityType;
		protected Welririx.UI.Web.Controls.GridColumn gcApplicantCoName;
		protected Welririx.UI.Web.Controls.GridColumn gcPrimaryApplicant;
		protected Welririx.UI.Web.Controls.GridColumn gcApplicantEffective;
		protected Welririx.UI.Web.Controls.GridColumn gcApplicantExpire;
		protected Welririx.UI.Web.Controls.GridColumn gcApplicantComments;
		protected Welririx.UI.Web.Controls.Grid gEmployees;
		protected Welririx.UI.Web.Controls.Grid gEventLog;
		protected Welririx.UI.Web.Controls.EditBox ebAPExpires;
		protected Welririx.UI.Web.Controls.GridColumn gcApplicationLogKey;
		protected Welririx.UI.Web.Controls.GridColumn gcLogInspection;
		protected Welririx.UI.Web.Controls.Grid gApplicants;
		protected Welririx.UI.Web.Controls.GroupBox gbProperty;
		protected Welririx.UI.Web.Controls.GroupBox gbStatus;
		protected Welririx.UI.Web.Controls.GroupBox gbReviews;
		protected Welririx.UI.Web.Controls.GroupBox gbInspections;
		protected Welririx.UI.Web.Controls.GroupBox gbEmployee;
		protected Welririx.UI.Web.Controls.GroupBox gbLog;
		protected Welririx.UI.Web.Controls.GroupBox gbApplicants;
		protected Welririx.UI.Web.Controls.Grid gStatus;
		protected Welririx.UI.Web.Controls.NavigationBar nbProjApplViewer;
		protected Welririx.UI.Web.Controls.GroupBox gbConditions;
		protected Welririx.UI.Web.Controls.AttachmentsCtl AttachmentsCtl1;
		protected Welririx.UI.Web.Controls.Grid gConditions;
		protected Welririx.UI.Web.Controls.EditBox ebProcessStatusDesc;
		protected Welririx.UI.Web.Controls.UserControlContainer uccConditionGrid;
		protected Welririx.UI.Web.Controls.GridColumn gdTotalTime;
		protected System.Web.UI.WebControls.Label Label1;
	
		/// <summary>
		/// InitializeComponent subscribes this without conditions, so it runs on every Load,
		/// postbacks included. Any code added here runs on each request that reaches Load.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Init

		/// <summary>
		/// Setup page before load event.
		/// </summary>
		protected override void OnInit(EventArgs e) 
		{ 
			// The Load subscription must exist before Load is raised. Making it ahead of
			// base.OnInit also puts it in place before the Init event reaches other handlers.
			InitializeComponent(); 
			base.OnInit(e); 
		}
		
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
        #endregion

        #region Text Box Text Changed
        /// <summary>
        /// Each of these four handlers has an empty body, so a TextChanged event routed here leaves
        /// the posted text and control state as they were.
        /// </summary>
        private void ebOccupancyType_TextChanged(object sender, System.EventArgs e)
        {
        }
        private void ebPriority_TextChanged(object sender, System.EventArgs e)
        {
        }
        private void EditBox2_TextChanged(object sender, System.EventArgs e)
        {
        }
        private void ebApplicationType_TextChanged(object sender, System.EventArgs e)
        {
        }

        #endregion
	}
}
