/*
 * Page class for a project application info viewer. It declares the edit boxes, grids, grid
 * columns and group boxes laid out in its markup and hands rule handling to
 * ProjApplicationViewerApplet through the Applet setting. Its only logic of its own is in
 * InitializeComponent, which runs from OnInit before the base initialization, names that applet,
 * turns off the header and wires two empty TextChanged handlers.
 */
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core;

namespace Welririx.CDR.Project
{
    /// <summary>
    /// This is an informational applet that familiarizes the Project admin user 
    /// with the aspx code and resulting visual controls.
    /// </summary>
    public class ProjApplicationViewerParcel : Welririx.UI.Web.Controls.InfoViewerPage
    {
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected NavigationBar NavigationBar1;
        /// <summary>
        /// These protected fields are bound by ASP.NET to controls with the same IDs in the page
        /// markup, so renaming one here or there breaks the binding.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebAPNo;        
        protected Welririx.UI.Web.Controls.EditBox ebApplicationType;
        protected Welririx.UI.Web.Controls.EditBox ebWorkType;
        protected Welririx.UI.Web.Controls.EditBox ebOccupancyType;
        protected Welririx.UI.Web.Controls.EditBox ebProjectArea;
        protected Welririx.UI.Web.Controls.EditBox ebApplicationName;
        protected Welririx.UI.Web.Controls.EditBox ebPriority;
        protected Welririx.UI.Web.Controls.EditBox ebNoOfPlans;
        protected Welririx.UI.Web.Controls.EditBox ebNoOfPages;
        protected Welririx.UI.Web.Controls.EditBox ebDeclaredValuation;
        protected Welririx.UI.Web.Controls.Grid gApplicants;
		protected Welririx.UI.Web.Controls.EditBox ebLocation;
		protected Welririx.UI.Web.Controls.GroupBox ivpProperty;
		protected Welririx.UI.Web.Controls.GridColumn gcApplicantCapacity;
		protected Welririx.UI.Web.Controls.GridColumn gcApplicantCapacityType;
		protected Welririx.UI.Web.Controls.GridColumn gcApplicantCoName;
		protected Welririx.UI.Web.Controls.GridColumn gcPrimaryApplicant;
		protected Welririx.UI.Web.Controls.GridColumn gcApplicantEffective;
		protected Welririx.UI.Web.Controls.GridColumn gcApplicantExpire;
		protected Welririx.UI.Web.Controls.GridColumn gcApplicantComments;
		protected Welririx.UI.Web.Controls.EditBox ebParcelID;
		protected Welririx.UI.Web.Controls.EditBox ebProcessStatus;
		protected Welririx.UI.Web.Controls.EditBox ebState;
		protected Welririx.UI.Web.Controls.EditBox ebAPExpires;
		protected Welririx.UI.Web.Controls.Grid gStatus;
		protected Welririx.UI.Web.Controls.GroupBox gbStatus;
		protected Welririx.UI.Web.Controls.Grid gReviews;
		protected Welririx.UI.Web.Controls.GroupBox gbReviews;
		protected Welririx.UI.Web.Controls.Grid gInspections;
		protected Welririx.UI.Web.Controls.GroupBox gbInspections;
		protected Welririx.UI.Web.Controls.Grid gEmployees;
		protected Welririx.UI.Web.Controls.GroupBox gbEmployee;
		protected Welririx.UI.Web.Controls.Grid gEventLog;
		protected Welririx.UI.Web.Controls.GroupBox gbLog;
		protected Welririx.UI.Web.Controls.AttachmentsCtl AttachmentsCtl1;
		protected Welririx.UI.Web.Controls.GroupBox gbApplicants;
		protected Welririx.UI.Web.Controls.NavigationBar nbProjApplViewer;
		protected Welririx.UI.Web.Controls.Grid gConditions;
		protected Welririx.UI.Web.Controls.GroupBox gbConditions;
		protected Welririx.UI.Web.Controls.EditBox ebApplTypeDesc;
		protected Welririx.UI.Web.Controls.EditBox ebWorkTypeDesc;
		protected Welririx.UI.Web.Controls.EditBox ebOccupancyTypeDesc;
		protected Welririx.UI.Web.Controls.EditBox ebPriorityDesc;
		protected Welririx.UI.Web.Controls.EditBox ebWorkDesc;
		protected Welririx.UI.Web.Controls.GroupBox gbApplInfo;
		protected Welririx.UI.Web.Controls.EditBox ebProcessStatusDesc;
        protected System.Web.UI.WebControls.Label Label1;

        #region "Web Forms Designer Generated Code"

        private void Page_Load(object sender, System.EventArgs e)
        {
    
        }

        /// <summary>
        /// InitializeComponent runs before base.OnInit, so Applet and HasHeader are already set
        /// when the base page initializes.
        /// </summary>
        protected override void OnInit(System.EventArgs e)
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
           this.ebOccupancyType.TextChanged += new System.EventHandler(this.ebOccupancyType_TextChanged);
           this.ebParcelID.TextChanged += new System.EventHandler(this.EditBox1_TextChanged);
           Applet="Welririx.CDR.Project.ProjApplicationViewerApplet";
            HasHeader=false;
            this.Load += new System.EventHandler(this.Page_Load);
        }

        /// <summary>
        /// Both TextChanged handlers are empty; the events are wired in InitializeComponent but
        /// nothing changes when they fire.
        /// </summary>
        private void ebOccupancyType_TextChanged(object sender, System.EventArgs e)
        {
        }

        private void EditBox1_TextChanged(object sender, System.EventArgs e)
        {
        }

        #endregion

    }
}
