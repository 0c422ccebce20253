/*
 * Code-behind base for a project-application search user control. It holds typed references to the
 * control's criteria edit boxes, date range boxes, drop-downs, result grid and its columns, map
 * helpers, group boxes, buttons and menu commands. In OnInit it subscribes Page_Load to the Load
 * event. In this class's own code, these fields are only declared: none is read or assigned here.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.CDR;
using Welririx.Core.Business;
using Welririx.UI.Web.Events;
using Welririx.Utilities.DataManagement;
using Welririx.Utilities;


namespace Welririx.CDR.Project
{
	/// <summary>
	/// It is declared abstract, so it can be used only through a derived class. ASP.NET compiles
	/// the .ascx markup into such a subclass, which fills the protected fields below from the
	/// controls whose IDs match the field names.
	/// </summary>
	public abstract class SearchProjApplications : System.Web.UI.UserControl{
		/// <summary>
		/// Grid column references. A field whose name has no control with the same ID in the markup
		/// stays null, so a field and its ID must be renamed together.
		/// </summary>
		protected Welririx.UI.Web.Controls.GridColumn gcApplKey;
		protected Welririx.UI.Web.Controls.GridColumn gcAPNo;
		protected Welririx.UI.Web.Controls.GridColumn gcProjPhaseName;
		protected Welririx.UI.Web.Controls.GridColumn gcApplicationType;
		protected Welririx.UI.Web.Controls.GridColumn gcProcessDate;
		protected Welririx.UI.Web.Controls.GridColumn gcFinalDate;
		protected Welririx.UI.Web.Controls.GridColumn gcApprovedDate;
		protected Welririx.UI.Web.Controls.GridColumn gcTempCOODate;
		protected Welririx.UI.Web.Controls.GridColumn gcCOODate;
		protected Welririx.UI.Web.Controls.GridColumn gcProcessState;
		protected Welririx.UI.Web.Controls.GridColumn gcStatus;
		protected Welririx.UI.Web.Controls.GridColumn gcAddress;
		protected Welririx.UI.Web.Controls.GridColumn gcLocation;
		protected Welririx.UI.Web.Controls.GridColumn gcApTypeKey;
		/// <summary>
		/// This is the only field of type Grid. Like every field here, it is only declared in this
		/// class's code.
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid gdSearch;
		protected Welririx.UI.Web.Controls.UserControlContainer uccAddress;
		/// <summary>
		/// Each mc field refers to its own menu command. InitializeComponent subscribes only Load,
		/// so this class attaches no click handler to any of them.
		/// </summary>
		protected Welririx.UI.Web.Controls.MenuCommand mcChangeSiteProperty;
		protected Welririx.UI.Web.Controls.MenuCommand mcChangeApplicationInfo;
		protected Welririx.UI.Web.Controls.MenuCommand mcChangeApplicants;
		protected Welririx.UI.Web.Controls.MenuCommand mcChangeStatusState;
		protected Welririx.UI.Web.Controls.MenuCommand mcChangePlanningConditions;
		protected Welririx.UI.Web.Controls.MenuCommand mcDeleteApplication;
		protected Welririx.UI.Web.Controls.MenuCommand mcAddToGroup;
		protected Welririx.UI.Web.Controls.MenuCommand mcRemoveFromGroup;
		protected Welririx.UI.Web.Controls.MenuCommand mcSetParent;
		protected Welririx.UI.Web.Controls.MenuCommand mcSetPlan;
		protected Welririx.UI.Web.Controls.MenuCommand mcCopyPlanningCondition;
		protected Welririx.UI.Web.Controls.MenuCommand mcCreateProjReview;
		protected Welririx.UI.Web.Controls.MenuCommand mcCreateInspection;
		/// <summary>
		/// Seven Button references with numbered names. This class attaches no handler to any of
		/// them.
		/// </summary>
		protected Welririx.UI.Web.Controls.Button Button1;
		protected Welririx.UI.Web.Controls.Button Button2;
		protected Welririx.UI.Web.Controls.Button Button3;
		protected Welririx.UI.Web.Controls.Button Button4;
		protected Welririx.UI.Web.Controls.Button Button5;
		protected Welririx.UI.Web.Controls.Button Button6;
		protected Welririx.UI.Web.Controls.Button Button7;
		protected Welririx.UI.Web.Controls.NavigationBar nbSearchProjAppl;
		/// <summary>
		/// Edit boxes for search criteria. Each field name must match its control ID character for
		/// character, including unusual spellings such as ebMilestsone, so change both together or
		/// neither.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebApplType;
		protected Welririx.UI.Web.Controls.EditBox ebWorkType;
		protected Welririx.UI.Web.Controls.EditBox ebOccupancyType;
		protected Welririx.UI.Web.Controls.EditBox ebPriority;
		protected Welririx.UI.Web.Controls.EditBox ebProjectName;
		protected Welririx.UI.Web.Controls.EditBox ebPlanSubDivEditBox;
		protected Welririx.UI.Web.Controls.EditBox ebParcel;
		protected Welririx.UI.Web.Controls.EditBox ebEmployee;
		protected Welririx.UI.Web.Controls.EditBox ebMilestsone;
		/// <summary>
		/// These twelve boxes form six From/To pairs by name. Binding uses the full name, prefix
		/// included, so the _ctl0_ part cannot be dropped from the field alone.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox _ctl0_srFromProcessedDate;
		protected Welririx.UI.Web.Controls.EditBox _ctl0_srToProcessedDate;
		protected Welririx.UI.Web.Controls.EditBox _ctl0_srFromTempCOOIssuedDate;
		protected Welririx.UI.Web.Controls.EditBox _ctl0_srToTempCOOIssuedDate;
		protected Welririx.UI.Web.Controls.EditBox _ctl0_ApprovedFromRangeBox;
		protected Welririx.UI.Web.Controls.EditBox _ctl0_ApprovedToRangeBox;
		protected Welririx.UI.Web.Controls.EditBox _ctl0_srFromIssueDate;
		protected Welririx.UI.Web.Controls.EditBox _ctl0_srToIssueDate;
		protected Welririx.UI.Web.Controls.EditBox _ctl0_srFromFinalizedDate;
		protected Welririx.UI.Web.Controls.EditBox _ctl0_srToFinalizedDate;
		protected Welririx.UI.Web.Controls.EditBox _ctl0_srFromExpireDate;
		protected Welririx.UI.Web.Controls.EditBox _ctl0_srToExpireDate;
		protected Welririx.UI.Web.Controls.EditBox ebPlanNoEditBox;
		/// <summary>
		/// Applicant type drop-down, followed by four DropDownItem fields; the location type
		/// drop-down comes next, followed by two more. Each item is a field of its own.
		/// </summary>
		protected Welririx.UI.Web.Controls.DropDownBox ddbApplicantType;
		protected Welririx.UI.Web.Controls.DropDownItem ddiNone;
		protected Welririx.UI.Web.Controls.DropDownItem ddiPropertyOwner;
		protected Welririx.UI.Web.Controls.DropDownItem ddiContractor;
		protected Welririx.UI.Web.Controls.DropDownItem ddiOtherContact;
		protected Welririx.UI.Web.Controls.DropDownBox ddbLocationType;
		protected Welririx.UI.Web.Controls.DropDownItem ddiPrimary;
		protected Welririx.UI.Web.Controls.DropDownItem ddiAssociated;
		protected Welririx.UI.Web.Controls.EditBox ebLastName;
		protected Welririx.UI.Web.Controls.EditBox ebFirstName;
		protected Welririx.UI.Web.Controls.EditBox ebCapacityType;
		protected Welririx.UI.Web.Controls.EditBox ebApNumber;
		protected Welririx.UI.Web.Controls.MapDrawer MapDrawer1;
		/// <summary>
		/// Six date search-range controls, the same count as the From/To box pairs above.
		/// </summary>
		protected Welririx.UI.Web.Controls.SearchRange srProcessedDate;
		protected Welririx.UI.Web.Controls.SearchRange srTempCOOIssuedDate;
		protected Welririx.UI.Web.Controls.SearchRange srExpireDate;
		protected Welririx.UI.Web.Controls.SearchRange srCOOApprovedDate;
		protected Welririx.UI.Web.Controls.SearchRange srCOODate;
		protected Welririx.UI.Web.Controls.SearchRange srFinalizedDate;
		protected Welririx.UI.Web.Controls.Label lblAddress;
		protected Welririx.UI.Web.Controls.SearchGridLayout RG;
		protected Welririx.UI.Web.Controls.EditBox ebProperty;
		protected Welririx.UI.Web.Controls.GridMapCoordinatorControl GridMapCoordinatorControl1;
		protected Welririx.UI.Web.Controls.EditBox ebGroupName;
		protected Welririx.UI.Web.Controls.CheckBox cbPrimaryOnly;
		protected Welririx.UI.Web.Controls.EditBox ebApplStatus;
		/// <summary>
		/// Six group-box references, the last fields declared.
		/// </summary>
		protected Welririx.UI.Web.Controls.GroupBox gbProjectApplication;
		protected Welririx.UI.Web.Controls.GroupBox gbJobApplication;
		protected Welririx.UI.Web.Controls.GroupBox gbSite;
		protected Welririx.UI.Web.Controls.GroupBox gbAppEmp;
		protected Welririx.UI.Web.Controls.GroupBox gbMilestoneStatus;
		protected Welririx.UI.Web.Controls.GroupBox gbRelatedRecords;

		#region OnInt override
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so Page_Load is already subscribed when the
		/// base raises Init, well before the Load event.
		/// </summary>
		protected override void OnInit(System.EventArgs e)
		{
			//CODEGEN: This call is required by the ASP.NET Web Form Designer.
			InitializeComponent();
			base.OnInit(e);
		}


		#endregion Override OnInit
	
		#region Web Form Designer generated code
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
		/// It is subscribed to Load in InitializeComponent, so it runs during the Load phase of
		/// each request that includes this control.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

	}
}
