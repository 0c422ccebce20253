/*
 * Code-behind for a user control that declares fields for job description edit boxes, valuation
 * boxes, grids and group boxes. Its OnInit calls InitializeComponent before base.OnInit.
 * InitializeComponent attaches empty TextChanged handlers to ebWorkTypeDesc, ebOccupancyType and
 * ebPriority, and an empty Page_Load. Editing those boxes therefore runs no server code from this
 * class.
 */
namespace Welririx.CDR.Project
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	using Welririx.UI.Web.Controls;
    using Welririx.UI.Web;
	using Welririx.Core.BLL;
    using Welririx.Core;

    /// <summary>
	///		Summary description for ProjApplViewerJobDesc.
	/// </summary>
	public class ProjApplViewerTabJobDesc : System.Web.UI.UserControl
	{
        /// <summary>
        /// Fields are bound by ASP.NET to markup controls with the same ID; renaming one side alone
        /// leaves the field null.
        /// </summary>
        protected System.Web.UI.WebControls.TextBox TextBox1;
        protected NavigationBar NavigationBar1;
        protected UserControlContainer uccAddress;
        protected EditBox ebLocation;
        protected Grid gReviews;
        protected Grid gInspections;
        protected EditBox ebProcessStatus;
        protected EditBox ebState;
        protected GridColumn gcApplicantCapacity;
        protected GridColumn gcApplicantCapacityType;
        protected GridColumn gcApplicantCoName;
        protected GridColumn gcPrimaryApplicant;
        protected GridColumn gcApplicantEffective;
        protected GridColumn gcApplicantExpire;
        protected GridColumn gcApplicantComments;
        protected Grid gEmployees;
        protected Grid gEventLog;
        protected EditBox ebAPExpires;
        protected GridColumn gcApplicationLogKey;
        protected GridColumn gcLogInspection;
        protected Grid gApplicants;
        protected GroupBox gbProperty;
        protected GroupBox gbStatus;
        protected GroupBox gbReviews;
        protected GroupBox gbInspections;
        protected GroupBox gbEmployee;
        protected GroupBox gbLog;
        /// <summary>
        /// ebWorkType and ebWorkTypeDesc are separate boxes, and the TextChanged wiring goes to
        /// ebWorkTypeDesc only.
        /// </summary>
        protected EditBox ebWorkType;
        protected EditBox ebOccupancyType;
        protected EditBox ebProjectArea;
        protected EditBox ebApplicationName;
        protected EditBox ebPriority;
        protected EditBox ebNoOfPlans;
        protected EditBox ebNoOfPages;
        protected EditBox ebDeclaredValuation;
        protected GroupBox gbApplicants;
        protected Grid gStatus;
        protected NavigationBar nbProjApplViewer;
        protected GroupBox gbConditions;
        protected AttachmentsCtl AttachmentsCtl1;
        protected Grid gConditions;
        /// <summary>
        /// InitializeComponent dereferences ebWorkTypeDesc, ebOccupancyType and ebPriority, so each
        /// must be bound from markup by the time OnInit runs or a NullReferenceException is thrown.
        /// </summary>
        protected EditBox ebWorkTypeDesc;
        protected EditBox ebOccupancyTypeDesc;
        protected EditBox ebPriorityDesc;
        protected EditBox ebProcessStatusDesc;
        protected UserControlContainer uccConditionGrid;
        protected HTMLComments htmlcWorkDesc;
        protected GroupBox gbWorkDesc;
        /// <summary>
        /// Declared, calculated and actual valuations are three independent boxes; no code here
        /// relates their values.
        /// </summary>
        protected EditBox ebCalculatedValuation;
        protected EditBox ebActualValuation;
        protected System.Web.UI.WebControls.Label Label1;

		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		#region Web Form Designer generated code
		/// <summary>
		/// Handler wiring happens before base.OnInit, so the three TextChanged subscriptions and
		/// Load exist before base initialisation continues.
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
			this.ebWorkTypeDesc.TextChanged += new System.EventHandler(this.EditBox2_TextChanged);
			this.ebOccupancyType.TextChanged += new System.EventHandler(this.ebOccupancyType_TextChanged);
			this.ebPriority.TextChanged += new System.EventHandler(this.ebPriority_TextChanged);
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion

		/// <summary>
		/// Subscribed to ebOccupancyType.TextChanged; the empty body means the event has no effect
		/// here.
		/// </summary>
		private void ebOccupancyType_TextChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Subscribed to ebPriority.TextChanged, with an empty body.
		/// </summary>
		private void ebPriority_TextChanged(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// Subscribed to ebWorkTypeDesc.TextChanged despite its name; this class has no EditBox2
		/// field.
		/// </summary>
		private void EditBox2_TextChanged(object sender, System.EventArgs e)
		{
		}

		private void ebApplicationType_TextChanged(object sender, System.EventArgs e)
		{
		}
	}
}
