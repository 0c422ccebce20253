/*
 * Runs the Start Application applet for project applications: it resets view state when a view
 * opens, picks the first tab and applies the rules for the other tabs, and sets up the controls
 * for each page the applet shows. Settings such as sites, popup mode, tab decorators and
 * parameters are kept in applet state through SaveStateValue and GetStateValue, so they last
 * across requests. InitView is called first and sets the state that InitialLoad reads later.
 * InitialLoad then works out which page is current and sends it to the matching setup: tab
 * selection, the plan copy popup, the standard operating procedure page or the after-save display
 * with its access checks.
 */
using System;
using System.Collections;
using System.Web;
using System.Web.UI;

using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.OR;
using Welririx.Core.Query;
using Welririx.Core.Validation;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.Query.Expr;
using Welririx.Message;
using Welririx.Module.Admin;
using Welririx.Resources;
using Welririx.UI.Web.Helpers;
using Welririx.CDR.Submittals;
using Welririx.Resources.Address;


namespace Welririx.CDR.Project
{
	public partial class ProjectApplet : CDRStartApplicationAppletBase, ILocationBasedStartProcess
	{

		#region Constant Strings

		/// <summary>
		/// Control and grid column IDs, error message texts and titles used by the applet's pages.
		/// </summary>
		private const string RespAcctHolderCBCtrlId          = "cbRespAccountHolder";
		private const string PrimaryApplicantGridColumnId    = "ColPrimary";
		private const string RespAcctHolderGridColumnId      = "ColRespAccountHolder";
		private const string ParentCastErrorMsg              = "Could not cast to Parent Component";
		private const string DetailCastErrorMsg              = "Could not cast to Detail Component";
		private const string AgencyCreateErrorMsg            = "Could not create Agency Component";
		private const string DetailCreateErrorMsg            = "Could not create Detail Component";
		private const string DetailCollectionCreateErrorMsg  = "Could not create Detail Collection";
		/// <summary>
		/// State key for the data miner flag, which InitView resets to false on every new view.
		/// </summary>
		private const string DATAMINERFLAG                   = "DM_FLAG";
		private const string OptionTitle                     = "Option";
		private const string CommentsTitle                   = "Comments";

		private const string WINDOW_TITLE = "Edit Plan Copy Information";

		//component IDs
		private const string m_CDRProject             = "ProjectApplication";
		/// <summary>
		/// IDs looked up in CompList to get the plan copy components.
		/// </summary>
		private const string m_COMPID_PLANCOPIES      = "PlanCopies";
		private const string m_COMPID_PLANCOPY        = "PlanCopy";

		/// <summary>
		/// Also used as a case label in InitialLoad, so this value must match the page name that
		/// GetCurrentPage returns for the popup.
		/// </summary>
		private const string m_PLANCOPY_POPUPPAGE      = "ProjPlanCopyEdit.aspx";
		private const string strPlanCopyTemplateId = "lChangeCopyInfo";
		private const string m_APProjAPL              = "Applicant";
		private const string m_COMPID_PRIMARYAPPLICANT = "PrimaryApplicant";
		private const string m_COMPID_TEMPAPPLICANTS   = "TempApplicants";
		private const string m_PAGENAV                = "PageNav";
		private const string m_Asset				  = "Asset Management";
		private const string m_GROUPProjCOLL          = "GroupAddProjApplications";
		/// <summary>
		/// State key read and written by the BulkAddGridFlag property.
		/// </summary>
		private const string m_BULKADDGRIDFLAG        = "BulkAddGridFlag";
		private const string m_LINKEDAPPS             = "LinkedApplications";
		private const string m_CurrentTab             = "CurrentTabSelect";
		/// <summary>
		/// CompList ID of the template setup component, which decides the start tab and the primary
		/// site option.
		/// </summary>
		private const string m_TEMPLATESETUP          = "TemplateSetup";
		
		#endregion

		#region State Variables

		/// <summary>
		/// Returns false while the key has never been saved, so callers never have to deal with a
		/// null.
		/// </summary>
		protected bool   IsDetailTabClicked
		{
			set  { SaveStateValue( "IsDetailTabClicked", value ); }
			get  {
				return ( GetStateValue( "IsDetailTabClicked" ) == null ) ? false : (bool)GetStateValue( "IsDetailTabClicked" );
			}
		}
		
		/// <summary>
		/// The state key is "ValidateType", not the property name, so code that reads state
		/// directly must use that key.
		/// </summary>
		protected string ValidationType
		{
			set { SaveStateValue( "ValidateType", value ); }
			get { return (string)GetStateValue( "ValidateType" ); }
		}

		/// <summary>
		/// Built on each read and never stored, e.g. instance "A1" gives "A1_SOURCE", so each
		/// applet instance gets its own session key.
		/// </summary>
		protected string SessionPopupSource
		{
			get { return VContext.InstanceId + "_SOURCE"; }
		}

		protected SiteStruct LastEnteredSite
		{
			set { SaveStateValue( "LastEnteredSite", value ); }
			get { return (SiteStruct)GetStateValue( "LastEnteredSite" ); }
		}

		//property for keeping track of tab icon decorator
		protected string SiteTabDecorator
		{
			set { SaveStateValue( "SiteTabDecorator", value ); }
			get{ return (string)GetStateValue( "SiteTabDecorator" ); }
		}

		//property for keeping track of tab icon decorator
		protected string ContactTabDecorator
		{
			set{ SaveStateValue( "ContactTabDecorator", value ); }
			get { return (string)GetStateValue( "ContactTabDecorator" ); }
		}

		protected bool GroupAddPending
		{
			get { return (bool)GetStateValue( "groupAddPending" ); }
			set { SaveStateValue( "groupAddPending", value ); }
		}
		protected string APType
		{
			get { return (string)GetStateValue( "APType" ); }
			set { SaveStateValue( "APType", value ); }
		}
		protected string NextTab
		{
			get { return (string)GetStateValue( "NextTab" ); }
			set { SaveStateValue( "NextTab", value ); }
		}
		private bool BulkAddGridFlag
		{
			get { return (bool)GetStateValue( m_BULKADDGRIDFLAG ); }
			set { SaveStateValue( m_BULKADDGRIDFLAG, value ); }
		}
		protected string PrimarySite
		{
			get { return (string)GetStateValue( "PrimarySite" ); }
			set { SaveStateValue( "PrimarySite", value ); }
		}

		protected string PrimarySiteKey
		{
			get { return (string)GetStateValue( "PrimarySiteKey" ); }
			set { SaveStateValue( "PrimarySiteKey", value ); }
		}

		protected string LastSiteKey
		{

			get { return (string)GetStateValue( "LastSiteKey" ); }
			set { SaveStateValue( "LastSiteKey", value ); }
		}

		/// <summary>
		/// Computed once on first read and then cached in state: true only when the template setup
		/// loaded for the CDR project application family has ShowAsset set and the user has a
		/// purchased server license for "Asset Management". The setter replaces the cached value.
		/// </summary>
		protected bool HasAsset
		{
			get
			{
				if ( GetStateValue("HasAsset") == null )
				{
					Result result;
					ITemplateSetup cdrTemplateSetup = NewComponent<ITemplateSetup>();
					cdrTemplateSetup.CDRProductFamily = CDRProductFamily.CDRPrjApplication;
					cdrTemplateSetup.LoadByKey();

					bool showAsset = cdrTemplateSetup.ShowAsset&& CurrentUser.HasPurchasedServerLicense( m_Asset );
					this.SaveStateValue( "HasAsset", showAsset );
					return showAsset;
				}
				else
					return (bool)GetStateValue("HasAsset");
			}
			set { SaveStateValue("HasAsset", value); }
		}
		/// <summary>
		/// Returns false until InitView(bool) has saved a value.
		/// </summary>
		protected bool IsPopup
		{
			set { SaveStateValue( "IsPopup", value ); }
			get { return ( GetStateValue( "IsPopup" ) == null ) ? false : (bool)GetStateValue( "IsPopup" ); }
		}
		
		#endregion

		/// <summary>
		/// Returns null when no parameters have been saved.
		/// </summary>
		public object[] Param 
		{
			get{ if ( GetStateValue( "Param" ) != null )									 
					return( object[] )GetStateValue( "Param" );
				 return null;								   
			}
			set { SaveStateValue( "Param", value ); }
		}

		/// <summary>
		/// Runs only when the Applicant component is in CompList. It copies the PrimaryKey of the
		/// contact control child into the component property named by that child's Bind, and it
		/// skips the copy when Bind is null or empty. The result is always Success.
		/// </summary>
		private Result CallContactOnClose()
		{
			Result result = Result.Success;
			IApplicant ceArea;
			ceArea = (IApplicant)CompList.GetByID( m_APProjAPL );
			if ( ceArea != null )
			{
				VisualDelegate vapplet;
				//Changes the key in the Contact control applet.
				vapplet = FindChild("Welririx.Resources.ContactControlApplet");
				if((vapplet != null) && (vapplet.Bind != null) && (vapplet.Bind.Length >0))
					SetComponentProperty(vapplet.Bind ,GetDelegateProperty(vapplet, "PrimaryKey"));
			}
			return result;
		}
		
		#region INITIAL LOAD

		/// <summary>
		/// Runs the base load first, then adds a page command that removes the "---" entry from the
		/// applicant type dropdown. Both results are combined into the one returned.
		/// </summary>
		protected override Result InitialLoad( string id )
		{
			Result result = Result.Success;
			result = base.InitialLoad( id );
			result += Page.AddCommand( new CmdRemoveDropDownSelection( GetDecoratedName( "ddbApplicantType" ), "---" ) );
			
			return result;
		}

		/// <summary>
		/// Chooses which access ID a label zooms with. An ID of 0 counts as no access even though
		/// HasAccess is called on it. If both rights are held or neither is, accessID1 is returned.
		/// If only the first is held, accessID2 is returned; if only the second, accessID1.
		/// Example: (10, 20) where the user has 10 but not 20 gives 20.
		/// </summary>
		private int setZoomAccessID(int accessID1, int accessID2)
		{
                        int accessID;
                        bool Create = CurrentUser.HasAccess(accessID1);
                        if (accessID1 == 0)
                        {
                            Create = false;
                        }
                        bool Status = CurrentUser.HasAccess(accessID2);
                        if (accessID2 == 0)
                        {
                            Status = false;
                        }
                        if (((Create == true) && (Status == true)) || ((Create == false) && (Status == false)))
                        {
                            accessID = accessID1;
                        }
                        else
                        {
                            if (Create == true)
                            {
                                accessID = accessID2;
                            }
                            else
                            {
                                accessID = accessID1;
                            }
                        }
                        return accessID;
                }
		/// <summary>
		/// Sets up the after-save page: the group add text, the title and detail labels and the
		/// check status button, all gated by access rights read from path strings. Any exception
		/// becomes a fatal Result with code -1 in place of being thrown.
		/// </summary>
		private Result InitLoadDisplayAfterSave()
		{
			Result result = Result.Success;

			try
            {
				// Marks the applet as clean, because this page is shown after the data has been
				// saved.
				IsClean = true;
				// Each lookup reports its success through one of these. rTest is assigned again at
				// the View Application lookup, so later checks of rTest see that lookup and not
				// the group add one.
				Result rTest, rStatusGA, rCreateETF, rStatusETF;	//for use towards checking access rights
                IProjectApplication oApp = (IProjectApplication)CompList.GetByID(m_CDRProject);
				if (oApp != null)
				{
					TextTemplate tt = (TextTemplate)FindControl("ttGroupAdd");
					if (tt != null)
					{
						
						Label lPopulate = null;
						int accessID = CurrentUser.GetAccessId("CDR/Project/Application/Group Add/Create Group Applications",out rTest);

						lPopulate = (Label)tt.Labels[0];

						// Without group add create rights, the first label loses its InfoViewer
						// and so cannot be clicked through.
						if(lPopulate != null && !CurrentUser.HasAccess(accessID))
						{
							lPopulate.InfoViewer = null;
						}

						//If group Add. Count pending records and update Text Control
						if ((bool)GetStateValue("isGroup"))
						{

							int iSiteCount = 0;
							Hashtable htPropKeys = (Hashtable)this.GetStateValue("htPropKeys");
							// Total pending locations across the parcel, address, property and
							// asset lists, e.g. 2 parcels and 1 address give 3. Each of the four
							// keys must hold an ArrayList.
							if (htPropKeys != null)
								iSiteCount = ((ArrayList)htPropKeys[ApplicationSiteOption.Parcel]).Count + ((ArrayList)htPropKeys[ApplicationSiteOption.Address]).Count + ((ArrayList)htPropKeys[ApplicationSiteOption.Property]).Count + ((ArrayList)htPropKeys[ApplicationSiteOption.Asset]).Count;
							if (iSiteCount > 0)
							{
								tt.Labels[1].Text = string.Format("({0} location(s) pending. Click Group Add to Create one permit per location)", iSiteCount.ToString());
							}
						}
					}


					Label lc = null;
					TextTemplate tTitle = (TextTemplate)FindControl("ttTitle");
					TextTemplate dtTitle = (TextTemplate)FindControl("Texttemplate3");
					TextTemplate edtTitle = (TextTemplate)FindControl("Texttemplate4");

					Button btCheckStatus = ((Button)FindControl("btCheckStatus"));
					// Access paths are built from the application type name and the current status
					// code, so one ID covers create rights for the type and another covers view
					// rights at the current status.
					int CreateGA_ID = ((CurrentUser.GetAccessId("CDR/Project/Application Types/" + oApp.ApplicationType.ApplicationType + "/Application/View Application/View Application", out rTest)));
					int StatusGA_ID = ((CurrentUser.GetAccessId("CDR/Project/Status Codes/Application/View Application/View/Status/" + oApp.ProjectApplicationStatus.Code, out rStatusGA)));
					int CreateETF_ID = ((CurrentUser.GetAccessId("CDR/Project/Application Types/" + oApp.ApplicationType.ApplicationType + "/Application/Start Application/Pay Fees", out rCreateETF)));
					int StatusETF_ID = ((CurrentUser.GetAccessId("CDR/Project/Status Codes/Application/Start Application/Pay Fees/Status/" + oApp.ProjectApplicationStatus.Code, out rStatusETF)));
                    bool Create = CurrentUser.HasAccess(CreateGA_ID);
					if (!rTest.IsSuccess) { Create = false; }
					bool Status = CurrentUser.HasAccess(StatusGA_ID);
					if (!rStatusGA.IsSuccess) { Status = false; }
                    // GA is true only when both the type right and the status right are held and
                    // both lookups succeeded.
                    bool GA = false;
					if (Create)
					{
						if (Status)
						{
							GA = true;
						}
					}
					if (tTitle != null)
					{
						lc = tTitle.Labels[1];
					}

					// The title label shows the application number. If either path lookup failed,
					// the user is warned and the zoom is removed. If the lookups worked but rights
					// are missing, the label only gets the emphasized style.
					if (lc != null)
					{
						lc.Text = oApp.ApplicationNumber;
						lc.ZoomAccessId = setZoomAccessID(CreateGA_ID, StatusGA_ID);
						if (!rTest.IsSuccess || !rStatusGA.IsSuccess)
						{
							this.OpenMessageBox("Unable to find access path on View Application.");
							lc.InfoViewer = null;
							lc.CssClass = "LabelEmphasized";
						}
						else if (!GA)
						{
							lc.CssClass = "LabelEmphasized";
						}
					}
					else
					{
						this.OpenMessageBox("Unable to find label control.");
					}

					if (edtTitle != null)
					{
						foreach (Welririx.UI.Web.Controls.Label l in edtTitle.Labels)
						{
							
							l.ZoomAccessId = setZoomAccessID(CreateGA_ID, StatusGA_ID);
							if (!rTest.IsSuccess || !rStatusGA.IsSuccess)
							{
								l.InfoViewer = null;
							}
						}
					}

					// Checking status needs the same View Application rights as zooming on the
					// title.
					if ((btCheckStatus != null) && (!GA))
					{
						btCheckStatus.Enabled = false;
					}

					// These labels zoom to Pay Fees, so they use the Pay Fees IDs. A failed lookup
					// opens the warning once for each label.
					if (dtTitle != null)
					{
						foreach (Welririx.UI.Web.Controls.Label l in dtTitle.Labels)
						{

							l.ZoomAccessId = setZoomAccessID(CreateETF_ID, StatusETF_ID);
							if (!rCreateETF.IsSuccess || !rStatusETF.IsSuccess)
							{
								this.OpenMessageBox("Unable to find access path on Pay Fees.");
								l.InfoViewer = null;
							}
						}
					}
					else
					{
						this.OpenMessageBox("Unable to find label control.");
					}
				}
				else
				{
					this.OpenMessageBox("Unable to load ProjectApplication component.");
				}
            }
            catch (Exception e)
            {
                result = new Result(-1, ResultSeverity.Fatal, e);
            }
           return result;
		}
		
		/// <summary>
		/// True when the application type has a name and any of its detail types is shown at start,
		/// is effective, and has an initial add-on process state or a blank state code. The loop
		/// stops at the first match.
		/// </summary>
		private bool HasStartDetails( IProjectApplication oApp )
		{
			bool _hasStartDetails = false;
			if( oApp.ApplicationType.ApplicationType.Length > 0 )
			{
				foreach( IApplicationDetailType details in  oApp.ApplicationType.ApplicationDetailTypes )
				{
					if( details.IsShownInStartApplication )
					{
						if( details.AddOnProcessState.IsInitialProcessState || details.AddOnProcessState.Code.Trim() == "" )
						{	
							if( details.IsEffective )
							{
								_hasStartDetails = true;
								break;
							}
						}
					}
				}
			}
			return _hasStartDetails;
		}

        /// <summary>
        /// Sites is the fallback tab. When template setup is missing, no tab rules run and only the
        /// tab is chosen.
        /// </summary>
        private Result SetInitialTabPage(TabPane tp,IProjectApplication oProj)
        {
            Result result = Result.Success;
            TabPage page = null;
            string strTabID = "tpgApplSites";

            ITemplateSetup templateSetup = (ITemplateSetup)CompList.GetByID(m_TEMPLATESETUP);

            if (templateSetup != null)
            {
                object[] paramsJDTab = new object[] { "tpgApplJobDescription" };
                object[] paramsApplTab = new object[] { "tpgApplApplicants" };
                object[] paramsSitesTab = new object[] { "tpgApplSites" };


                // Each case runs the swap rule and constraints for every tab except the one
                // chosen, so the chosen tab is left as it is for the user.
                switch (templateSetup.StartTab)
                {
                    case CDRStartTab.ApplicantInformation:
                        {
                            strTabID = "tpgApplApplicants";
                            result += VisualApplet.CallEventProc(VContext, "Rule_swpJobDescription", null, paramsJDTab);
                            ApplyConstraintOnJobDecsriptionTab();
                            result += VisualApplet.CallEventProc(VContext, "Rule_swpSites", null, paramsSitesTab);
                            ApplyConstraintOnSiteTab();
                            break;
                        }
                    case CDRStartTab.JobDescription:
                        {
                            strTabID = "tpgApplJobDescription";
                            result += VisualApplet.CallEventProc(VContext, "Rule_swpApplicants", null, paramsApplTab);
                            ApplyConstraintOnApplicantTab(false);
                            result += VisualApplet.CallEventProc(VContext, "Rule_swpSites", null, paramsSitesTab);
                            ApplyConstraintOnSiteTab();
                            break;
                        }
                    case CDRStartTab.ProjectDetails:
                        {
                            // Falls back to sites when no detail type qualifies at start, because
                            // the details tab would be empty. The sites rules still run in this
                            // case.
                            if (HasStartDetails(oProj))
                                strTabID = "tpgApplDetails";
                            else
                                strTabID = "tpgApplSites";
                            result += VisualApplet.CallEventProc(VContext, "Rule_swpApplicants", null, paramsApplTab);
                            ApplyConstraintOnApplicantTab(false);
                            result += VisualApplet.CallEventProc(VContext, "Rule_swpJobDescription", null, paramsJDTab);
                            ApplyConstraintOnJobDecsriptionTab();
                            result += VisualApplet.CallEventProc(VContext, "Rule_swpSites", null, paramsSitesTab);
                            ApplyConstraintOnSiteTab();
                            break;
                        }
                    // Any other start tab shows sites, so the sites rule is not run here.
                    default:
                        {
                            strTabID = "tpgApplSites";
                            result += VisualApplet.CallEventProc(VContext, "Rule_swpApplicants", null, paramsApplTab);
                            ApplyConstraintOnApplicantTab(false);
                            result += VisualApplet.CallEventProc(VContext, "Rule_swpJobDescription", null, paramsJDTab);
                            ApplyConstraintOnJobDecsriptionTab();
                            break;
                        }
                }

            }
            //get the page on which the tab is present
            foreach (TabPage tpage in tp.Pages)
            {
                if (tpage.ID == strTabID)
                {
                    page = tpage;
                    break;
                }
            }
            //SEt the Tab
            if (page != null)
                tp.Current = page;

            return result;
        }

        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            // The current page is read before the base load runs, and the switch below uses it to
            // choose the setup for each page.
            string currentPage = GetCurrentPage();
            SetViewTabTitle("Start Application");

            result = base.InitialLoad();

            switch (currentPage)
            {
                case "StartProjectApplication.aspx":
                    IProjectApplication oProj = (IProjectApplication)CompList.GetByID(m_CDRProject);
                    TabPane tpApplInfo = (TabPane)FindControl("tpApplInfo");
                    if (tpApplInfo != null && oProj != null)
                    {
                        SetInitialTabPage(tpApplInfo, oProj);

                        // The Details tab is shown only when HasStartDetails finds a qualifying
                        // detail type.
                        result += base.Page.AddCommand(new CmdShowTab(GetDecoratedName("tpApplInfo"), "Details", HasStartDetails(oProj)));
                        // For these types the start info button stays disabled unless the type has
                        // non-blank standard operating procedure text, and the save action button
                        // is set enabled.
                        if (oProj.ApplicationType.ApplicationTypeKey > 1)  //This is a Project Application Type
                        {
                            bool bDisabled = true;
                            string strSOP = oProj.ApplicationType.StandardOperatingProcedure;

                            if (strSOP != null && strSOP.Trim() != "")
                                bDisabled = false;
                            result += base.Page.AddCommand(new CmdSetInternalButtonDisabled("btnStartInfo", bDisabled));
                            result += base.Page.AddCommand(new CmdSetActionButtonAttribute("btnSave", true, "enabled", "true"));
                        }

                        // Puts back an estimate name saved earlier. InitView resets it to an empty
                        // string, so a blank name is written as well.
                        if (GetStateValue("EstimationName") != null)
                        {
                            base.SetControlValueContaining("ebEstimateName", GetStateValue("EstimationName").ToString());
                        }
                    }
                    break;

                // The plan copy popup can edit existing copies only: adding rows is turned off and
                // the copy number box is hidden.
                case m_PLANCOPY_POPUPPAGE:
                    Grid gPlanCopy = (Grid)FindControl(GetDecoratedName("gPlanCopy"));

                    if (gPlanCopy != null)
                        gPlanCopy.CanAdd = false;

                    EditBox ebCopyNo = (EditBox)FindControl(GetDecoratedName("ebCopyNo"));

                    if (ebCopyNo != null)
                        ebCopyNo.Visible = false;

                    break;

                case "ProjStdOperatingProcedures.aspx":
                    IProjectApplication app = (IProjectApplication)CompList.GetByID(m_CDRProject);

                    // The procedure text is set only when the page really is the standard
                    // operating procedures page class.
                    if (app != null && base.Page as ProjStdOperatingProcedures != null)
                    {
                        ProjStdOperatingProcedures stdPage = (ProjStdOperatingProcedures)base.Page;
                        stdPage.spbStdOpProc.Inner = app.ApplicationType.StandardOperatingProcedure;
                    }
                    break;

                case "ProjApplicationAfterSave.aspx":
                    result += InitLoadDisplayAfterSave();
                    break;
            }

            return result;
        }

        /// <summary>
        /// Resets the view state for a new start, so the values of an earlier start are not carried
        /// over. IsPopup and Param are left as they are.
        /// </summary>
        public override Result InitView()
        {
            Result result = Result.Success;

            SaveStateValue(DATAMINERFLAG, false);
            TabPageState tabpagestate = new TabPageState();
            SaveStateValue("TabPageState", tabpagestate);

            // Address is the default primary site when template setup is missing or its property
            // option is not parcel, property or asset.
            PrimarySite = "address";

            ITemplateSetup templateSetup = (ITemplateSetup)CompList.GetByID(m_TEMPLATESETUP);

            if (templateSetup != null)
            {
                switch (templateSetup.PropertyOption)
                {
                    case ApplicationSiteOption.Parcel:
                        PrimarySite = "parcel";
                        break;
                    case ApplicationSiteOption.Property:
                        PrimarySite = "property";
                        break;
                    case ApplicationSiteOption.Asset:
                        PrimarySite = "asset";
                        break;
                    default:
                        PrimarySite = "address";
                        break;
                }
            }

            // Site keys take the form "<site>_1", e.g. the parcel option gives "parcel_1", and the
            // last site key starts out equal to it.
            PrimarySiteKey = PrimarySite + "_1";
            LastSiteKey = PrimarySiteKey;

            //------Form Actions Information-------
            AddCurrentPage("StartProjectApplication.aspx");
            result = SetViewPage(PagePath + "/StartProjectApplication.aspx");

            // Clears the saved estimate name and the JobEstimation component, if present, so a new
            // application starts with no estimate.
            SaveStateValue("EstimationName", "");
            IEstimatedValuation oEst = (IEstimatedValuation)CompList.GetByID("JobEstimation");
            if (oEst != null)
                oEst.Clear();

            return result;
        }
		/// <summary>
		/// Saves the popup flag first, because InitView() does not touch IsPopup and the value must
		/// stay set for later requests.
		/// </summary>
		public Result InitView(bool isPopup)
		{
			IsPopup = isPopup;
			return InitView();
		}
		/// <summary>
		/// Passes false as the third argument to the three-argument overload.
		/// </summary>
		public Result InitView(ComponentList propList, bool createMultiple)
		{
			return InitView(propList, createMultiple, false);
		}
		#endregion
	}
}
