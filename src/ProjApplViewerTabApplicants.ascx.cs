/*
 * Code-behind for a user control that declares protected fields for its grids, grid columns, group
 * boxes, edit boxes, navigation bars, container and attachment controls. OnInit calls
 * InitializeComponent, which subscribes the empty Page_Load, and then calls base.OnInit. The class
 * keeps no state of its own, and its four TextChanged handlers have empty bodies.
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

	public class ProjApplViewerTabApplicants : System.Web.UI.UserControl
	{
        /// <summary>
        /// ASP.NET fills protected fields like these from the markup control with the same ID, so
        /// renaming only the field or only the control leaves the field null.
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
        protected GroupBox gbApplicants;
        protected Grid gStatus;
        protected NavigationBar nbProjApplViewer;
        protected GroupBox gbConditions;
        protected AttachmentsCtl AttachmentsCtl1;
        protected Grid gConditions;
        protected EditBox ebProcessStatusDesc;
        protected UserControlContainer uccConditionGrid;
        protected Grid gContractorLicenses;
        protected Grid gRequiredLicenses;
        protected System.Web.UI.WebControls.Label Label1;

		/// <summary>
		/// Empty, so loading the control runs no code from this class.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit so Page_Load is subscribed before the Load
		/// event can be raised.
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
	}
}
