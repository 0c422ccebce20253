/*
 * Code-behind for the address tab user control. It declares the tab's controls as protected
 * fields, including the parcel and property edit boxes and the associated property grid. ASP.NET
 * binds each field to the markup control with the same ID, and a field is left null when the
 * markup has none. OnInit calls InitializeComponent, which subscribes Page_Load to Load, and then
 * calls base.OnInit. Page_Load and the four TextChanged handlers have empty bodies, so the class
 * itself reads and writes none of these controls.
 */
namespace Welririx.CDR.Project
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;

	/// <summary>
	///   + Establishes relationship between Project and Address.
	/// </summary>
	
	public class ProjApplViewerAddress : System.Web.UI.UserControl
	{
		/// <summary>
		/// Most of these field names are the same as in the logs and employees tab classes. Each
		/// one is bound only if this control's markup declares that ID.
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
		/// <summary>
		/// These three fields are declared here and not in the other tab classes with the shared
		/// field list. Renaming them without renaming the matching markup IDs leaves them null.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebParcel;
		protected Welririx.UI.Web.Controls.EditBox ebProperty;
		protected Welririx.UI.Web.Controls.Grid grAssocProp;
		protected System.Web.UI.WebControls.Label Label1;
	
		/// <summary>
		/// This handler is subscribed for every request, postbacks included, so code placed here
		/// runs each time the control loads.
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
			// The Load handler is attached before base.OnInit, which is ahead of the Load stage of
			// the lifecycle.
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
        /// Each of these four has an empty body, so a TextChanged event routed to any of them
        /// changes nothing on the control.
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
