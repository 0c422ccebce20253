/*
 * Runs the project-application viewer applet. SetDefaultValues fills CompList with the components
 * the viewer uses, and InitView(objKey) loads one application by key and opens the viewer window.
 * The InitialLoad overloads then choose which header, tab and site-browser controls to swap in,
 * based on the hosting page and the user's view access. Values such as HasViewAccess, WasLastShown
 * and the container prefixes are kept through GetStateValue/SaveStateValue, so they survive
 * postbacks. SetupRelatedApplicationsGrid builds per-family add, update and delete flags from
 * licenses and access-right paths keyed by application type and status.
 */
using System;
using System.Collections.Specialized;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.CDR;
using Welririx.Property;
using Welririx.Resources;
using Welririx.Admin;
using Welririx.Core.Data.QueryModel;
using Welririx.Common;
using Welririx.Core.Data;
using Welririx.Core.Data.QueryModel.Builder;
using Welririx.AssetManagement;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// ProjApplicationViewerApplet User Control Class.
	/// </summary>
    public partial class ProjApplicationViewerApplet : ApplicationViewerBaseApplet
	{
        #region Characteristic groups and models
        /// <summary>
        /// Resource text IDs, applet monikers, control IDs and class names for the
        /// characteristic-group and model features. Each is looked up by its string value, so it
        /// must match the resource entry, control ID or component class it names.
        /// </summary>
        private const string ChangeCharacteristicGroupActionTextID = "ChangeCharacteristicGroupActionText";
        private const string ModelCharacteristicGroupLabelID = "ModelCharacteristicGroupLabel";
        private const string ModelCharacteristicGroupDescriptionLabelID = "ModelCharacteristicGroupDescriptionLabel";
        private const string ModelTabTitleTextID = "ModelTabTitleTextID";
        /// <summary>
        /// Moniker strings name applets by their full namespace and class, so they must follow any
        /// rename of those classes.
        /// </summary>
        private const string ModelAppletMoniker = "Welririx.CDR.Project.ProjApplicationModelApplet";
        private const string ActionButtonID = "btAction";
        private const string TabPage_CharacteristicGroupDescriptionEditBoxID = "CharacteristicGroupDescriptionEditBox";
        private const string TabPage_CharacteristicGroupEditBoxID = "CharacteristicGroupEditBox";
        private const string TabPage_ModelGridID = "gModel";
        private const int ChangeCharacteristicsGroupMenuIndex = 17;
        private const string ChangeCharacteristicGroupAppletMoniker = "Welririx.CDR.Project.ProjChangeCharacteristicGroupApplet";
        /// <summary>
        /// Class names in the same dotted form that SetDefaultValues passes to CompList.Add.
        /// </summary>
        private const string ProjectModelCharacteristicCollectionClass = "Welririx.CDR.Project.ProjectModelCharacteristicCollection";
        private const string ProjectModelClass = "Welririx.CDR.Project.ProjectModel";
        private const string ModelTabPage = "ProjApplViewerTabModel.ascx";
        /// <summary>
        /// Grid column IDs, matched by string against the column IDs declared in the grid markup.
        /// </summary>
        private const string PrimaryApplicantGridColumnId = "gcPrimaryApplicant";
        private const string RespAccountHolderGridColumnId = "gcRespAccountHolder";
        #endregion Characteristic groups and models

        #region - - - - - - - - - Constant and private class variable area - - - - - - - - -

		// Compuont ID's
		private const	string					m_defaultTabID					= "Job Description";
		/// <summary>
		/// Component ID of the viewed application. SetDefaultValues registers it, and
		/// SetupRelatedApplicationsGrid, both InitialLoad overloads and InitView read it back with
		/// CompList.GetByID.
		/// </summary>
		private	const	string					m_APPL							= "ProjectApplication";
		private const   string                  m_TMPL                          = "TemplateSetup";

		private const   string                  m_COMPID_EventLog				= "EventLog";
		/// <summary>
		/// Same value as m_IsAddNotUpdate and as the literal read in InitialLoad for the
		/// relationship editor pages. All three must stay equal for that check to find the saved
		/// flag.
		/// </summary>
		private const   string                  m_STATE_IsAddNotUpdate			= "IsAddNotUpdate";
		/// <summary>
		/// IDs under which SetDefaultValues registers a blank application and an application
		/// collection for searching.
		/// </summary>
		private const   string                  m_COMPID_PROJapp_Search			= "SearchApplication";
		private const   string                  m_COMPID_PROJapp_SearchColl		= "ProjectApplicationCollection";

		// Control ID's
		private const	string					m_CTRLID_Previous		= "btnViewPrev";
		private const	string					m_CTRLID_Next			= "btnViewNext";
		
		//States

		private const   int						m_nActionAdd							  = 1;
		private const   int						m_nActionUpd							  = 2;
		/// <summary>
		/// Component ID for the parent/child relationship component registered in SetDefaultValues.
		/// </summary>
		private  const  string                  m_Relationship = "ParentChildRelationship";
        private const string                    m_IsAddNotUpdate = "IsAddNotUpdate";
		/// <summary>
		/// Control ID searched for inside the id passed to InitialLoad(id). It selects the branch
		/// that reruns the access check and the header/tab swap.
		/// </summary>
		private const string					m_UCCID_InformationUCC					= "uccInformationSwap";
		// Business Object opened by the viewer.
		private const	string					m_COMPID_PRIMARYAPPLICANT		= "PrimaryApplicant";

		/// <summary>
		/// State keys behind CurrentlyViewedApplicationIndex and GBInformationID. Those properties
		/// fall back to 0 and "GBInformation" when nothing has been saved.
		/// </summary>
		private const	string					m_STATE_CurrentAppIndex			= "CurrentAppIndex";
		private const	string					m_STATE_GBInformationID			= "GBInformationID";

		/// <summary>
		/// Public, so other code can use the same IDs to find the shared application components
		/// that SetDefaultValues registers.
		/// </summary>
		public	const	string					m_COMPID_Application			= "Application";		// common CDR Application component
		public	const	string					m_COMPID_BondApplication		= "BondApplication";	// added for Security Deposit Board methods
 
		/// <summary>
		/// State key behind IsForModelHomes, which reads as false until a value is saved.
		/// </summary>
		private const	string					m_STATE_IsForModelHomes			= "IsForModelHomes";
		private const	string					m_MODELCLOSED					= "ModelClosed";
		/// <summary>
		/// State keys used to keep link-deletion details in applet state across postbacks.
		/// </summary>
		private const string m_STATE_LINKDELETETYPE = "LinkDeleteType";
		private const string m_STATE_LINKDELETEKEY = "LinkDeletedKey";
		private const string m_STATE_LINKDELETECLOSEVIEWFLAG    = "DeleteLinkCloseViewFlag";

		/// <summary>
		/// One name for each kind of link: planning, building, parent and child. Each lines up with
		/// a confirmation message ID further down.
		/// </summary>
		private const	string					m_LINKDELETETYPE_Planning				= "PlanningLink";
		private const	string					m_LINKDELETETYPE_Building				= "BuildingLink";
		private const   string                  m_LINKDELETETYPE_Parent                 = "ParentLink";
		private const   string                  m_LINKDELETETYPE_Child                  = "ChildLink";

		/// <summary>
		/// Resource IDs of confirmation dialog titles. Renaming one here also needs the matching
		/// resource entry renamed.
		/// </summary>
		private const   string                  ProjPlanLinkDeleteConfirmMessageID      = "ProjPlanLinkDeleteConfirmDialogTitle";
		private const   string                  ProjBldgLinkDeleteConfirmMessageID      = "ProjBldgLinkDeleteConfirmDialogTitle";
		private const   string                  ParentLinkDeleteConfirmMessageID        = "ParentBldgLinkDeleteConfirmDialogTitle";
        private const   string                  ChildLinkDeleteConfirmMessageID         = "ChildBldgLinkDeleteConfirmDialogTitle";

        /// <summary>
        /// Declared without an access modifier, so it is private like the other class constants. It
        /// is the key behind ViewDisabled.
        /// </summary>
        const string m_STATE_ViewDisabled = "ViewDisabled";
		#endregion

		#region - - - - - - - - - - Properties - - - - - - - - - - 
        /// <summary>
        /// Gets or sets the RelatedGridSettings
        /// </summary>
        public RelatedApplications RelatedGridSettings
        {
            // Kept in applet state, so the settings built by SetupRelatedApplicationsGrid persist
            // across postbacks and are read back on later requests.
            get
            {
                return (RelatedApplications)GetStateValue("RelatedGridSettings");
            }
            // Any value assigned here replaces the stored settings as a whole.
            set { SaveStateValue("RelatedGridSettings", value); }
        }
        /// <summary>
        /// Sets up the related applications grid with respect to ap type
        /// and user license permissions and ap status
        /// </summary>
        private void SetupRelatedApplicationsGrid()
        {
            // Starts as null, so the block below is skipped when no application is loaded, since
            // the rights paths read myProjApp.ProjectApplicationStatus. An application whose type
            // name is null also skips the whole setup and leaves RelatedGridSettings as it was.
            string strApType = null;
            // The application registered under m_APPL. Both null checks below must pass before any
            // rights are read, because every path uses its type name and status code.
            IProjectApplication myProjApp = (IProjectApplication)CompList.GetByID(m_APPL);
            if (myProjApp != null)
            {
                // This type name is spliced into every type-based rights path below. For a type
                // named Residential the paths begin "CDR/Project/Application
                // Types/Residential/Application/...".
                strApType = myProjApp.ApplicationType.ApplicationType;
            }
            if (strApType != null)
            {

                // Index into Families. It starts at -1 and is incremented before each family, so
                // the six families fill slots 0 to 5 in the order Building, CodeEnforcement,
                // Licensing, Planning, TradeLicensing, Use.
                int i = -1;
                RelatedApplications app;
                app = new RelatedApplications();
                // The title gets " and Cases" only when the Code Enforcement license is present,
                // giving "Other Applications and Cases".
                app.GridTitle = "Other Applications";
                if (CurrentUser.HasLicense("CDR Code Enforcement"))
                {
                    app.GridTitle = app.GridTitle + " and Cases";

                }
                // Grid-level add, update and delete are switched on with no checks. The per-family
                // flags below carry the license and rights checks.
                app.bGridCanAdd = true;
                app.bGridCanUpdate = true;
                app.bGridCanDelete = true;

                // Sized for exactly the six families filled below. Adding a family means growing
                // this array, or its i++ would index past the end.
                app.Families = new FamilyStruct[6];
                i++;
                // Family holds the integer value of the CDRProductFamily member, so the grid can
                // match rows by number.
                app.Families[i].Family = (int)CDRProductFamily.Building;
                // A family's flags are looked up only when the user holds that product's license.
                if (CurrentUser.HasLicense("CDR Building Permits"))
                {

                    // Each flag passes HaveAccRight two paths: one under the application type and
                    // one under the application's status code. With status code ISS, the second
                    // Add path ends in ".../View Building Applications/Add/Status/ISS".
                    app.Families[i].bCanAdd = CurrentUser.HaveAccRight
                        (
                            "CDR/Project/Application Types/" + strApType + "/Application/View Application/View Related Records/View Linked Applications/View Building Applications/Add",
                            "CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Building Applications/Add/Status/" + myProjApp.ProjectApplicationStatus.Code
                        );
                    // Delete uses the same pair of paths as Add, with the Delete segment in place
                    // of Add.
                    app.Families[i].bCanDelete = CurrentUser.HaveAccRight
                        (
                            "CDR/Project/Application Types/" + strApType + "/Application/View Application/View Related Records/View Linked Applications/View Building Applications/Delete",
                            "CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Building Applications/Delete/Status/" + myProjApp.ProjectApplicationStatus.Code
                        );

                    // Update rights set bCanEdit, so the flag name and the path segment differ.
                    app.Families[i].bCanEdit = CurrentUser.HaveAccRight(
                            "CDR/Project/Application Types/" + strApType + "/Application/View Application/View Related Records/View Linked Applications/View Building Applications/Update",
                            "CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Building Applications/Update/Status/" + myProjApp.ProjectApplicationStatus.Code
                        );

                }

                else
                {
                    // Without the product license all three flags are set to false, and
                    // HaveAccRight is not called for this family.
                    app.Families[i].bCanAdd = false;
                    app.Families[i].bCanDelete = false;
                    app.Families[i].bCanEdit = false;
                }
                i++;
                // Code Enforcement uses the "View Cases" segment in both paths and is gated by the
                // same license that changes the grid title above.
                app.Families[i].Family = (int)CDRProductFamily.CodeEnforcement;
                if (CurrentUser.HasLicense("CDR Code Enforcement"))
                {
                    app.Families[i].bCanAdd = CurrentUser.HaveAccRight(
                            "CDR/Project/Application Types/" + strApType + "/Application/View Application/View Related Records/View Linked Applications/View Cases/Add",
                           "CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Cases/Add/Status/" + myProjApp.ProjectApplicationStatus.Code
                       );
                    app.Families[i].bCanDelete = CurrentUser.HaveAccRight(
                            "CDR/Project/Application Types/" + strApType + "/Application/View Application/View Related Records/View Linked Applications/View Cases/Delete",
                            "CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Cases/Delete/Status/" + myProjApp.ProjectApplicationStatus.Code
                        );
                    app.Families[i].bCanEdit = CurrentUser.HaveAccRight(
                            "CDR/Project/Application Types/" + strApType + "/Application/View Application/View Related Records/View Linked Applications/View Cases/Update",
                            "CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Cases/Update/Status/" + myProjApp.ProjectApplicationStatus.Code
                       );

                }

                else
                {
                    app.Families[i].bCanAdd = false;
                    app.Families[i].bCanDelete = false;
                    app.Families[i].bCanEdit = false;
                }
                i++;
                // Licensing uses the "View Licenses" segment and the CDR Licensing license.
                app.Families[i].Family = (int)CDRProductFamily.Licensing;
                if (CurrentUser.HasLicense("CDR Licensing"))
                {
                    app.Families[i].bCanAdd = CurrentUser.HaveAccRight(
                            "CDR/Project/Application Types/" + strApType + "/Application/View Application/View Related Records/View Linked Applications/View Licenses/Add",
                            "CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Licenses/Add/Status/" + myProjApp.ProjectApplicationStatus.Code
                        );
                    app.Families[i].bCanDelete = CurrentUser.HaveAccRight(
                            "CDR/Project/Application Types/" + strApType + "/Application/View Application/View Related Records/View Linked Applications/View Licenses/Delete",
                            "CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Licenses/Delete/Status/" + myProjApp.ProjectApplicationStatus.Code
                        );
                    app.Families[i].bCanEdit = CurrentUser.HaveAccRight(
                            "CDR/Project/Application Types/" + strApType + "/Application/View Application/View Related Records/View Linked Applications/View Licenses/Update",
                            "CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Licenses/Update/Status/" + myProjApp.ProjectApplicationStatus.Code
                       );

                }

                else
                {
                    app.Families[i].bCanAdd = false;
                    app.Families[i].bCanDelete = false;
                    app.Families[i].bCanEdit = false;
                }
                i++;
                // Planning uses the "View Planning Applications" segment and the CDR Planning
                // license.
                app.Families[i].Family = (int)CDRProductFamily.Planning;
                if (CurrentUser.HasLicense("CDR Planning"))
                {
                    app.Families[i].bCanAdd = CurrentUser.HaveAccRight(
                            "CDR/Project/Application Types/" + strApType + "/Application/View Application/View Related Records/View Linked Applications/View Planning Applications/Add",
                            "CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Planning Applications/Add/Status/" + myProjApp.ProjectApplicationStatus.Code
                        );
                    app.Families[i].bCanDelete = CurrentUser.HaveAccRight(
                            "CDR/Project/Application Types/" + strApType + "/Application/View Application/View Related Records/View Linked Applications/View Planning Applications/Delete",
                            "CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Planning Applications/Delete/Status/" + myProjApp.ProjectApplicationStatus.Code
                        );
                    app.Families[i].bCanEdit = CurrentUser.HaveAccRight(
                            "CDR/Project/Application Types/" + strApType + "/Application/View Application/View Related Records/View Linked Applications/View Planning Applications/Update",
                            "CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Planning Applications/Update/Status/" + myProjApp.ProjectApplicationStatus.Code
                       );

                }

                else
                {
                    app.Families[i].bCanAdd = false;
                    app.Families[i].bCanDelete = false;
                    app.Families[i].bCanEdit = false;
                }
                i++;
                // Trade licensing uses the "View Trade Licenses" segment and the CDR Trade
                // Licensing license.
                app.Families[i].Family = (int)CDRProductFamily.TradeLicensing;
                if (CurrentUser.HasLicense("CDR Trade Licensing"))
                {

                    app.Families[i].bCanAdd = CurrentUser.HaveAccRight(
                           "CDR/Project/Application Types/" + strApType + "/Application/View Application/View Related Records/View Linked Applications/View Trade Licenses/Add",
                            "CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Trade Licenses/Add/Status/" + myProjApp.ProjectApplicationStatus.Code
                        );
                    app.Families[i].bCanDelete = CurrentUser.HaveAccRight(
                            "CDR/Project/Application Types/" + strApType + "/Application/View Application/View Related Records/View Linked Applications/View Trade Licenses/Delete",
                            "CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Trade Licenses/Delete/Status/" + myProjApp.ProjectApplicationStatus.Code
                        );
                    app.Families[i].bCanEdit = CurrentUser.HaveAccRight(
                            "CDR/Project/Application Types/" + strApType + "/Application/View Application/View Related Records/View Linked Applications/View Trade Licenses/Update",
                            "CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Trade Licenses/Update/Status/" + myProjApp.ProjectApplicationStatus.Code
                       );

                }

                else
                {
                    app.Families[i].bCanAdd = false;
                    app.Families[i].bCanDelete = false;
                    app.Families[i].bCanEdit = false;
                }
                i++;
                // The last of the six slots (index 5). It uses the "View Use Applications" segment
                // and the CDR Use license.
                app.Families[i].Family = (int)CDRProductFamily.Use;
                if (CurrentUser.HasLicense("CDR Use"))
                {
                    app.Families[i].bCanAdd = CurrentUser.HaveAccRight(
                            "CDR/Project/Application Types/" + strApType + "/Application/View Application/View Related Records/View Linked Applications/View Use Applications/Add",
                            "CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Use Applications/Add/Status/" + myProjApp.ProjectApplicationStatus.Code
                        );
                    app.Families[i].bCanDelete = CurrentUser.HaveAccRight(
                            "CDR/Project/Application Types/" + strApType + "/Application/View Application/View Related Records/View Linked Applications/View Use Applications/Delete",
                            "CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Use Applications/Delete/Status/" + myProjApp.ProjectApplicationStatus.Code
                        );
                    app.Families[i].bCanEdit = CurrentUser.HaveAccRight(
                            "CDR/Project/Application Types/" + strApType + "/Application/View Application/View Related Records/View Linked Applications/View Use Applications/Update",
                            "CDR/Project/Status Codes/Application/View Application/View Related Records/View Linked Applications/View Use Applications/Update/Status/" + myProjApp.ProjectApplicationStatus.Code
                       );

                }

                else
                {
                    app.Families[i].bCanAdd = false;
                    app.Families[i].bCanDelete = false;
                    app.Families[i].bCanEdit = false;
                }
                // Saved only after all six families are set, so state holds either the previous
                // settings or a complete new set.
                RelatedGridSettings = app;

            }
        }
        /// <summary>
        /// provides access to uccHeaderDecoratedName.
        /// </summary>
        protected string uccHeaderDecoratedID
        {
            get
            {
                // Empty string when nothing has been saved. InitialLoad(id) stores the part of the
                // decorated header name before "uccHeader"; for "tab1_uccHeader" that is "tab1_".
                return GetStateValue("uccHeaderDecoratedID") != null ? (string)(GetStateValue("uccHeaderDecoratedID"))
                    : "";
            }
            set
            {
                SaveStateValue("uccHeaderDecoratedID", value);
            }
        }

        /// <summary>
        /// property so handlers can determine if this is the viewer
        /// or the header from the Search theView 
        /// </summary>
        protected bool ViewDisabled
        {
            get
            {
                // Reads false until a value has been saved, so handlers treat the applet as the
                // full viewer by default.
                return GetStateValue(m_STATE_ViewDisabled) != null ? (bool)GetStateValue(m_STATE_ViewDisabled) :
                    false;
            }
            set
            {
                SaveStateValue(m_STATE_ViewDisabled, value);
            }
        }

        /// <summary>
        /// Returns true if the the viewer was last shown, false otherwise.
        /// </summary>
        public bool WasLastShown
        {
            get
            {
                // No fallback here: the cast assumes a value was saved. Both branches of
                // InitialLoad() and of the information-swap branch of InitialLoad(id) save one.
                return (bool)(GetStateValue("WasLastShown"));
            }
            set
            {
                SaveStateValue("WasLastShown", value);
            }
        }


		/// <summary>Returns true if the user has an "Asset Management" license.</summary>
		protected 		bool					HasAsset							{get{ return( CurrentUser.HasPurchasedServerLicense("Asset Management")); }}

		/// <summary>Property : PageUrl.</summary>
		protected	override	string	PageUrl									{get{ return(PagePath + @"/ProjectInformationViewerSearch.aspx");}}

		/// <summary>Property : Stores the view state of at all the applet is zoomed or in story board view.</summary>
		protected	bool					IsZoomView							{get{ return(GetStateValue("IsZoomView") == null ? true : (bool)GetStateValue("IsZoomView")); } set { SaveStateValue("IsZoomView", value);}}

		/// <summary>Property : Index of currently viewed application.</summary>
		protected	int					CurrentlyViewedApplicationIndex		{get{return(GetStateValue(m_STATE_CurrentAppIndex) != null ? (int)GetStateValue(m_STATE_CurrentAppIndex) : 0);}set{SaveStateValue(m_STATE_CurrentAppIndex, value);}}

		/// <summary>Property : The Info ID for building applications.  This is stored so the search viewer can differentiate by application type</summary>
		protected	string					GBInformationID						{get{return(GetStateValue(m_STATE_GBInformationID) != null ? (string)GetStateValue(m_STATE_GBInformationID) : "GBInformation");}set{SaveStateValue(m_STATE_GBInformationID, value);}}

		/// <summary>Returns the URL for the PropertyTab.  This isstored for the search viewer because e-planning
		/// Needs this tab to be commented out.</summary>
		protected	string					PropertyTabURL						{get{return(m_PropertyTabURL);}}		

		/// <summary>The session key to the search viewer source.</summary>
		protected 	string					SessionPopupSource					{get{return(((Welririx.Core.Context)VContext).InstanceId + "_SOURCE");}}

		/// <summary>The last selected ap type.  This is set when the user does an add and stored just so we can beep if they change it.</summary>
		protected	string					CurrentApType						{get{return(GetStateValue("CurrentApType") == null ? "" : (string)GetStateValue("CurrentApType"));}set{SaveStateValue("CurrentApType", value);}}		

		/// <summary>The state variable the tells whether this viewer is for SOPs or Model Homes.</summary>
		protected   bool                IsForModelHomes                   { get { return (GetStateValue(m_STATE_IsForModelHomes) != null ? (bool)GetStateValue(m_STATE_IsForModelHomes) : false); } set { SaveStateValue(m_STATE_IsForModelHomes, value); } }
		
		#endregion
		#region - - - - - - - - - - Control Event Handlers - - - - - - - - - -
		/// <summary>
		/// Disables the given hyperlink.
		/// </summary>
		/// <returns>Result</returns>
        private Result DisableHyperLink(string ctlName)
		{
			// Returns Success even when no control named ctlName is found.
			Result myResult = Result.Success;
			// The cast assumes that any control found under this name is a TextTemplate.
			TextTemplate linkControl=(TextTemplate)this.FindControl(ctlName);

			if (linkControl!=null)
			{
				// The found control is shown in black text with its first label's InfoViewer and
				// CssClass cleared. Only Labels[0] is changed, so the control must have at least
				// one label.
				linkControl.ForeColor=System.Drawing.Color.Black;
				linkControl.Labels[0].InfoViewer="";
				linkControl.Labels[0].CssClass="";
			}

			return(myResult);
		}
		#endregion	

		#region - - - - - - - - - - Public Methods - - - - - - - - - -		

		/// <summary>InitView() - Set the Page.ViewPage.</summary>
		/// <returns>void.</returns>
		public	override	Result				InitView()
		{
			// Points the page at the search viewer page returned by PageUrl. The SetViewPage
			// result is returned unchanged.
			Result	res			=	SetViewPage(this.PageUrl);
		
			// IsZoomView reads true when unset, so this explicit false is what switches the zoomed
			// view off.
			this.IsZoomView		=	false;

			return(res);
		}

        /// <summary>
        /// Override  for  InitialLoad called at page load.
        /// </summary>
        /// <returns>Result</returns>
        protected override Result InitialLoad()
        {
            // Which branch runs depends on the name of the hosting view page. For the full viewer
            // it also decides between the real and the placeholder controls.
            Result res = Result.Success;
     
            // View access combines a type-based path with a status-code path. With no application
            // registered, HasViewAccess and WasLastShown are both set to false.
            IProjectApplication	proj	=	(IProjectApplication)CompList.GetByID(m_APPL);
            if(proj!=null)
            {
                HasViewAccess = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + proj.ApplicationType.ApplicationType + "/Application/View Application/View Application",
                    "CDR/Project/Status Codes/Application/View Application/View/Status/" + ((IProjectApplicationBase)proj).ProjectApplicationStatus.Code);
                WasLastShown = HasViewAccess;
            }
            else
            {
                HasViewAccess = false;
                WasLastShown = false;
            }
            // Runs after HasViewAccess is set for this load. The returned Result is asserted, not
            // added to res.
            SetNavBarButtonAccess().Assert();

            RegisterSearchGB();

            // Set the BrowserTitle correctly for the different viewers.
            if (Page.ViewPage.IndexOf("ProjApplicationViewer.aspx") != -1)
            {
                // Only the full viewer page runs the base InitialLoad and sets the title. The SOP
                // and relationship-editor pages skip both.
                res += base.InitialLoad();
                res += SetViewerTitle(true);

                if (HasViewAccess)
                {
                    // With access, the real header and tab controls are swapped in; without it, a
                    // header-only placeholder and a blank tab control are used.
                    res += SwapView("uccHeader", this.PagePath + "/ProjApplicationViewerHeader.ascx");
                    res += SwapView("uccTabPages", this.PagePath + "/ProjApplicationViewerTabPages.ascx");
           
                    // For quickly switching between records in the header control.
                    int i;
                    string DecoratedId;
                    // The client ID of labelAppStat1 carries the naming-container prefix, and
                    // everything before "labelAppStat1" becomes DecoratorTabPane. For
                    // "ctl00_x_labelAppStat1", i is 8 and the prefix is "ctl00_x_".
                    Label labelAppStat1 = (Label)FindControl(GetDecoratedName("labelAppStat1"));
                    if (labelAppStat1 != null)
                    {
                        // Find the instance number
                        i = labelAppStat1.ClientID.IndexOf("labelAppStat1");
                        // Requires i > 0, so a client ID with no prefix (i == 0) or no match (-1)
                        // leaves DecoratorTabPane as it was.
                        if (i > 0)
                        {
                            DecoratedId = labelAppStat1.ClientID.Substring(0, i);
                            DecoratorTabPane = DecoratedId;
                        }
                    }
                    // Header text and the model grid are filled only after the controls that hold
                    // them have been swapped in above.
                    res += SetHeaderAreaText();
                    res += PopulateModelGrid();
                }
                else
                {
                    res += SwapView("uccHeader", this.PagePath + "/ProjApplicationViewerHeaderNo.ascx");
                    res += SwapView("uccTabPages", this.PagePath + "/ProjApplicationBlank.ascx");
                }
               
            }
            else if (Page.ViewPage.IndexOf("ProjApplViewerSOP") != -1)
            {
                // Copies the application type's standard operating procedure into the SOP page.
                // When no application is registered, res is replaced by an error Result.
                IProjectApplication Project = (IProjectApplication)CompList.GetByID(m_APPL);

                if (Project != null)
                {

                    // The "as" cast yields null for any other page class, and the assignment is
                    // then skipped.
                    ProjApplViewerSOP viewSOP = Page as ProjApplViewerSOP;
                    if (viewSOP != null)
                    {
                        viewSOP.spbStdOpProc.Inner = Project.ApplicationType.StandardOperatingProcedure;
                    }

                }
                else
                {
                    res = new Result(this, 1, ResultSeverity.Error, "Project Application is null in IntialLoad.");
                }
            }
            else if (Page.ViewPage.IndexOf("ProjApplViewerRelationShipEditorParent.aspx") != -1 ||
                Page.ViewPage.IndexOf("ProjApplViewerRelationShipEditorChild.aspx") != -1)
            {
                bool bAdd;
                // Unboxes the saved flag directly, so it must be saved before these editor pages
                // load. In update mode (false) the application number box is disabled.
                bAdd = (bool)(GetStateValue("IsAddNotUpdate"));
                if (bAdd == false)
                {
                    res += EnableControl(GetDecoratedName("ebAppNo"), false);
                }
            }
            return res;
        }

        /// <summary>
        /// called at page load for an update case, where id is specified.It also sets up the network traps
        /// for property/parcel.
        /// </summary>
        /// <param name="id">the id of the update  viewer to be loaded</param>
        /// <returns>Result</returns>
        protected override Result InitialLoad(string id)
        {
            // The base load runs first. If it fails, none of the control setup below happens.
            Result res = Result.Success;
            res += base.InitialLoad(id);
            if (res.IsSuccess)
            {
                // id names the control being loaded. The three IndexOf tests are separate ifs, so
                // an id containing more than one of the names runs each matching branch.
                if (id != null)
                {
                    if (id.IndexOf("uccHeader") != -1)
                    {
                        if (HasViewAccess)
                        {
                            IProjectApplication myProjApp = (IProjectApplication)CompList.GetByID(m_APPL);
                            if (myProjApp != null)
                            {
                                // The site browser is chosen by the first key above 1, checked in
                                // the order parcel, property, asset. The asset browser also needs
                                // the Asset Management license, and otherwise the address browser
                                // is used. With ParcelKey 0 and PropertyKey 5, the property
                                // browser is loaded.
                                if (((IParcelBase)myProjApp.Parcel).ParcelKey > 1)
                                {
                                    // Swap to the parcel browser, and disable the property fields, and the add property button.
                                    res += SwapView(GetDecoratedName("uccPrimarySiteBrowser"), this.PagePath + "/ProjApplicationViewerParcelBrowser.ascx");
                                }
                                else if (((IPropertyInformationBase)myProjApp.Property).PropertyKey > 1)
                                {
                                    // Swap to the property browser, and disable the parcel fields, and the add parcel button.
                                    res += SwapView(GetDecoratedName("uccPrimarySiteBrowser"), this.PagePath + "/ProjApplicationViewerPropertyBrowser.ascx");
                                }
                                else if (((IAssetBase)myProjApp.Asset).AssetKey > 1 && HasAsset == true)
                                {
                                    // Swap to the asset browser.
                                    res += SwapView(GetDecoratedName("uccPrimarySiteBrowser"), this.PagePath + "/ProjAssetBrowser.ascx");
                                }
                                else
                                {
                                    res += SwapView(GetDecoratedName("uccPrimarySiteBrowser"), this.PagePath + "/ProjApplicationViewerAddressBrowser.ascx");
                                }
                            }
                            else
                            {
                                // Replaces the accumulated result with an error. The constraint
                                // check and the applet reloads below still run and add their
                                // results to it.
                                res = new Result(this, 1, ResultSeverity.Error, "Building Application is null in IntialLoad.");
                            }

                            // Check access on the various update constraints
                            // so the restrictions for the controls are applied before the user can modify a field.
                            res += InitialLoadCheckConstraints("ProjApplicationViewerHeader");
                            // Address and applicant applets are reloaded after the constraints
                            // have been applied to the header.
                            res += ReloadAddressApplets();
                            res += ReloadApplicantsApplets();
                        }
                    }
                    if (id.IndexOf("uccTabPages") != -1)
                    {
                        if (HasViewAccess)
                        {
                            // Recovers the container prefix from the decorated tpApplInfo client
                            // ID in the same way as labelAppStat1. For "ctl01_tpApplInfo",
                            // TabDecorator becomes "ctl01_".
                            TabPane tp = (TabPane)this.FindControl(GetDecoratedName("tpApplInfo"));
                            if (tp != null)
                            {
                                // Find the instance number
                                int idx = tp.ClientID.IndexOf("tpApplInfo");
                                if (idx > 0)
                                {
                                    // TabIds is cleared only when a prefix is found. Without one,
                                    // TabDecorator is reset to empty and TabIds is left unchanged.
                                    base.TabIds.Clear();
                                    TabDecorator = tp.ClientID.Substring(0, idx);
                                }
                                else
                                {
                                    TabDecorator = "";
                                }

                                // Remove tabs according to the application type.
                                SetAccessFromApType(tp);
                            }
                        }
                    }
                    if (id.IndexOf(m_UCCID_InformationUCC) != -1)
                    {
                        // Repeats InitialLoad()'s access check, nav-bar setup and title for the
                        // control being swapped in, but swaps the decorated header and tab names.
                        IProjectApplication myProjApp = (IProjectApplication)CompList.GetByID(m_APPL);
                        if (myProjApp != null)
                        {
                            HasViewAccess = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + myProjApp.ApplicationType.ApplicationType + "/Application/View Application/View Application",
                                "CDR/Project/Status Codes/Application/View Application/View/Status/" + ((IProjectApplicationBase)myProjApp).ProjectApplicationStatus.Code);
                             WasLastShown = HasViewAccess;
                        }
                        else
                        {
                            HasViewAccess = false;
                            WasLastShown = false;
                        }
                        SetNavBarButtonAccess().Assert();
                        res += SetViewerTitle(true);

                        if (HasViewAccess)
                        {
                            res += SwapView(GetDecoratedName("uccHeader"), this.PagePath + "/ProjApplicationViewerHeader.ascx");
                            res += SwapView(GetDecoratedName("uccTabPages"), this.PagePath + "/ProjApplicationViewerTabPages.ascx");
                            // Keeps the decorated uccHeader name up to where "uccHeader" starts;
                            // "tab1_uccHeader" gives "tab1_". The name must contain "uccHeader",
                            // or Substring receives -1 as its length.
                            uccHeaderDecoratedID = GetDecoratedName("uccHeader").Substring(0, GetDecoratedName("uccHeader").IndexOf("uccHeader"));
                            // from uccControlID to find the right tab pane
                            int i;
                            string DecoratedId;
                            Label labelAppStat1 = (Label)FindControl(GetDecoratedName("labelAppStat1"));
                            if (labelAppStat1 != null)
                            {
                                // Find the instance number
                                i = labelAppStat1.ClientID.IndexOf("labelAppStat1");
                                if (i > 0)
                                {
                                    DecoratedId = labelAppStat1.ClientID.Substring(0, i);
                                    DecoratorTabPane = DecoratedId;
                                }
                            }
                            // Header text is set only after the header control has been swapped
                            // in.
                            res += SetHeaderAreaText();
                        }
                    }
                }
            }
            return (res);
        }

        /// <summary>
        /// Overloaded InitView(object objKey, bool bInitInfoViewer). It is overloaded
        /// because there are cases when the application viewer applet may be used
        /// as the base for another applet. In such cases we don;t want to load the
        /// page again and again unnecessarily.
        /// </summary>
        /// <param name="objKey">Application primary key.</param>
        /// <param name="bInitInfoViewer">Flag if bInitInfoViewer true set Info Viewer.</param>
        /// <returns>Result</returns>
        public Result InitView(object objKey, bool bInitInfoViewer)
        {
            Result res = Result.Success;
            // The key may arrive wrapped in an array and as a string. A string such as "42" is
            // parsed to 42; anything else must already be a boxed int for the cast below.
            objKey = UnwrapArray(objKey);
            if (objKey is string)
            {
                objKey = int.Parse(objKey as string);
            }
            if (bInitInfoViewer)
            {
                // bInitInfoViewer lets a caller skip the base info-viewer setup and go straight to
                // loading the record.
                base.InitInfoViewer(objKey, m_APPL);
            }

            int i = (int)objKey;

            // Sets the key on the registered application and loads it. The primary applicant and
            // then the parent and child relationships are loaded after it, in that order.
            IProjectApplication thisApp = (IProjectApplication)CompList.GetByID(m_APPL);

            ((IProjectApplicationBase)thisApp).ProjectApplicationKey = i;

            res = thisApp.LoadByKey();

            res += SetPrimaryApplicant();

            ((IProjectApplicationBase)thisApp).ParentRelationships.LoadByID();

            ((IProjectApplicationBase)thisApp).ChildrenRelationships.LoadByID();

            if (res.IsSuccess)
            {
                // The billing flag is updated only when the load and applicant steps succeeded.
                UseCDRBilling = CurrentUser.HasPurchasedServerLicense("CDR Billing");
            }
            // The Result returned to the caller is the one from OpenWindow, which opens m_PageURL
            // at 820 by 776.
            res = OpenWindow(m_PageURL, 820, 776);

            // Saves the page path from its first "/" onward; "Pages/ProjApplicationViewer.aspx" is
            // saved as "/ProjApplicationViewer.aspx".
            this.SaveStateValue("CurrentPage", m_PageURL.Substring(m_PageURL.IndexOf("/")));

            return (res);
        }

        /// <summary>
        /// Overloaded InitView(object objKey). Calls InitView(objKey, true).
        /// </summary>
        /// <param name="objKey">The locator of the application.</param>
        /// <returns>Result</returns>
        public override Result InitView(object objKey)
        {
            // The single-argument form always initialises the info viewer.
            return (InitView(objKey, true));
        }

        /// <summary>
        /// Overridden SetDefaultValue.
        /// </summary>
        /// <returns>Result.</returns>
        protected override Result SetDefaultValues()
        {
            // All setup below runs only if the base defaults succeeded.
            Result	res	=	base.SetDefaultValues();

            if(res.IsSuccess)
            {
				// Disable page validation.
                PageValidationMode = PageValidationMode.None;

                // Starts on the default tab, with no key received from a popup.
                this.SaveStateValue("CurrentTab", m_defaultTabID);

                this.SaveStateValue(m_KeyFromPopup, false);
          
                // The component list is cleared before it is rebuilt, so components from an
                // earlier application are not kept.
                if (CompList != null)
                {

                    CompList.Clear();

                }
                // TabIds starts as a new, empty dictionary.
                TabIds = new HybridDictionary();

                // Each component is registered under the ID that the rest of the applet reads back
                // with CompList.GetByID. The one under m_APPL is the viewed application.
                CompList.Add("Welririx.Resources.Contact", m_COMPID_PRIMARYAPPLICANT);

                CompList.Add("Welririx.CDR.Project.ProjectApplication", m_APPL);

                CompList.Add("Welririx.CDR.Project.ParentChildRelationship", m_Relationship);

                CompList.Add("Welririx.CDR.Project.ProjectBuildingApplication", m_BuildingApp);

                CompList.Add("Welririx.CDR.Project.ProjectApplication", m_ProjectApp);

                CompList.Add("Welririx.CDR.Planning.PlanningProjectApplication", m_ProjPlanApp);

                // The search application and collection are created here, and each is added only
                // if creation returned a non-null component.
                IProjectApplication myApp = (IProjectApplication)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, CurrentUser);
                if (myApp != null)
                {
                    CompList.Add(myApp, m_COMPID_PROJapp_Search);
                }

                IProjectApplicationCollection myColl = (IProjectApplicationCollection)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplicationCollection", null, CurrentUser);

                if (myColl != null)
                {
                    CompList.Add(myColl, m_COMPID_PROJapp_SearchColl);
                }
                CompList.Add("Welririx.CDR.Project.Log", m_COMPID_EventLog);
                CompList.Add("Welririx.CDR.Project.ProjectApplication", m_COMPID_PROJapp_Search);
                CompList.Add("Welririx.CDR.Project.ProjectApplicationCollection", m_COMPID_PROJapp_SearchColl);

                // Get the master app configuration

                ITemplateSetup thisTemplateSet = (ITemplateSetup)NewComponent("Welririx.CDR.TemplateSetup", Context.CurrentUser);
                // The viewer page and property tab URLs are set only when the master template
                // setup loads. Otherwise m_PageURL keeps its earlier value, and InitView opens
                // that.
                if (thisTemplateSet != null)
                {
                    thisTemplateSet.PrimaryKey = CDRProductFamily.Master;
                    // res takes the template load result, so a failed load is what
                    // SetDefaultValues returns.
                    res = thisTemplateSet.LoadByKey();
                    if (res.IsSuccess)
                    {
                        m_PageURL = PagePath + "/ProjApplicationViewer.aspx";
                        m_PropertyTabURL = PagePath + "/ProjApplViewerTabProperty.ascx";
                    }
                }
                CompList.Add("Welririx.CDR.Application", m_COMPID_Application);
                CompList.Add("Welririx.CDR.BondApplication", m_COMPID_BondApplication);
                // "Info" is given a new Contact instance rather than a class name.
                CompList.Add(NewComponent("Welririx.Resources.Contact"), "Info");



                // The Account component is registered only with the CDR Billing server license.
                // InitView checks the same license to set UseCDRBilling.
                if (CurrentUser.HasPurchasedServerLicense("CDR Billing"))
                {
                    CompList.Add("Welririx.Billing.Account", "Account");
                }
            }

            return(res);
		}
		#endregion
	}
}
