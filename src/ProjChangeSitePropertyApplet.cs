/*
 * Edits the primary site and the associated sites of one project application, then saves them. Two
 * components persist in CompList across requests: the project application and a supervisor
 * approval. UI state is kept through GetStateValue and SaveStateValue: the chosen site kind,
 * constraint flags, asset flags and a stack of page names. InitView loads the application and
 * opens the change-sites page. InitialLoad then sets up whichever page is on top of that stack.
 * Dropdown, popup and map drawer handlers edit the in-memory application and refresh its grids.
 * OnProjChangeSitePropertySave either writes directly through ProcessSiteUpdate or hands off to
 * the billing account change dialogs, which finish in OnFinalBillingAccountChangePrompt.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Building;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Extension;
using Welririx.Core.Geospatial;
using Welririx.Core.Process;
using Welririx.Property;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Project
{
    /// <summary>
    /// Declares no instance fields apart from constants. Everything that must survive between
    /// requests goes through state values, the session or CompList, so a new instance per request
    /// sees the same data.
    /// </summary>
    public class ProjChangeSitePropertyApplet: CDRChangeSiteAppletBase
    {
        #region Fields
        //
        // Component List
        //
        private const string m_APPROJ = "ProjectApplication";
        /// <summary>
        /// CompList ID of the supervisor approval component. ChangeAccount clears it, and the
        /// billing approval and transfer steps read it back.
        /// </summary>
        private const string m_SUPOVR = "SupervisorApproval";

        /// <summary>
        /// State key of the Stack of page names. The top entry is the page InitialLoad prepares,
        /// and GetPreviousPage pops it to step back one page.
        /// </summary>
        private const string m_PAGENAV = "PageNav";

        /// <summary>
        /// Server license name that HasAsset checks, together with the template setup, before
        /// offering the asset site kind.
        /// </summary>
        private const string m_Asset = "Asset Management";
        #endregion

        #region Properties
        /// <summary>
        /// Session key built from the applet instance ID, so two open instances do not share it.
        /// ProjApplicationsPopup stores the ID of the calling control here, and PopupClosed reads
        /// and removes it.
        /// </summary>
        protected string SessionPopupSource
        {
            get
            {
                return VContext.InstanceId + "_SOURCE";
            }
        }
        //Keeps track of site selected
        protected string PrimarySite
        {
            // The values used in this class are "address", "parcel", "property", "asset" and
            // "blank". SwapInfoControl picks the info view from this value and writes it into
            // ddbSiteType. It reads as null until InitialLoad or a handler sets it.
            get
            {
                return (string)GetStateValue("PrimarySite");
            }
            set
            {
                SaveStateValue("PrimarySite", value);
            }
        }
        //PROPERTIES
        protected bool PrimarySiteRequired
        {
            get
            {
                // A missing state value reads as false. InitialLoadCheckConstraints sets it from a
                // Required primary-site constraint, and InitialLoad(string) then marks all four
                // site inputs as required.
                return (GetStateValue("PrimarySiteRequired") != null) && ((bool)GetStateValue("PrimarySiteRequired"));
            }
            set
            {
                SaveStateValue("PrimarySiteRequired", value);
            }
        }
        protected bool AssociatedSiteRequired
        {
            get
            {
                // Set from a Required associated-sites constraint. On save it demands at least one
                // associated site that is not a linked location.
                return (GetStateValue("AssociatedSiteRequired") != null) && ((bool)GetStateValue("AssociatedSiteRequired"));
            }
            set
            {
                SaveStateValue("AssociatedSiteRequired", value);
            }
        }
        protected bool PrimarySiteDisplayOnly
        {
            get
            {
                // Set from a DisplayOnly primary-site constraint. InitialLoad(string) consults it
                // only when PrimarySiteRequired is false, and then locks the site inputs.
                return (GetStateValue("PrimarySiteDisplayOnly") != null) && ((bool)GetStateValue("PrimarySiteDisplayOnly"));
            }
            set
            {
                SaveStateValue("PrimarySiteDisplayOnly", value);
            }
        }

        /// <summary>
        /// Determines if the Asset radio option should be displayed.
        /// </summary>
        /// <remarks>
        /// This is placed in state because the server licensing can change when a new license is given, without refreshing resources.
        /// Not calculating this constantly reduces overhead on the server when loading the applet.
        /// </remarks>
        protected bool HasAsset
        {
            get
            {
                if(GetStateValue("HasAsset") != null)
                {
                    return (bool)GetStateValue("HasAsset");
                }

                // On first read, the flag is true only when the Project template setup shows
                // assets and the user holds the license named by m_Asset. The result is cached in
                // state, so later reads skip the load until CleanUpStateSettings clears it.
                // InitialLoad may also force it to true.
                ITemplateSetup oTemplateSetup;
                var oResult = Result.Success;

                oTemplateSetup = NewComponent<ITemplateSetup>();
                oTemplateSetup.CDRProductFamily = CDRProductFamily.Project;

                oResult += oTemplateSetup.LoadByKey();

                var bOutcome = oTemplateSetup.ShowAsset && CurrentUser.HasPurchasedServerLicense(m_Asset);

                SaveStateValue("HasAsset", bOutcome);

                return bOutcome;
            }

            set
            {
                SaveStateValue("HasAsset", value);
            }
        }

        /// <summary>
        /// Determines whether or not to disable the Asset control if possible (For example, if the link location becomes an Asset site).
        /// </summary>
        protected bool DisableAssetControl
        {
            get
            {
                // The value is read as a nullable bool first, so an absent state entry gives false
                // instead of failing to unbox.
                if (GetStateValue<bool?>("DisableAssetControl") == null)
                {
                    return false;
                }

                return GetStateValue<bool>("DisableAssetControl");
            }

            set
            {
                SaveStateValue("DisableAssetControl", value);
            }
        }

        /// <summary>
        /// The original asset before showing the asset site type.
        /// This way when cancel is clicked we can reset to the previous value.
        /// This also makes it so the primary location site type is asset radio button shows up with the values used on the previous primary location.
        /// </summary>
        protected IAssociatedProperty OriginalAsset
        {
            get
            {
                // On first read, an empty IAssociatedProperty is created and stored in state.
                // Later reads return the stored value. InitialLoad copies the application's asset,
                // floor, room and linear range into it, and OnSelectSiteRule copies them back.
                if(GetStateValue("OriginalAsset") == null)
                {
                    Result oResult;
                    IAssociatedProperty oAsset;

                    oResult = Result.Success;

                    oAsset = NewComponent<IAssociatedProperty>();

                    SaveStateValue("OriginalAsset", oAsset);

                    return oAsset;
                }

                return GetStateValue("OriginalAsset") as IAssociatedProperty;
            }
        }
        #endregion

        #region Event Handling
        #region OnBillAccountChangeRequest
            /// <summary>
            /// Starts the billing account change dialogs. Any supervisor approval data left from an
            /// earlier attempt is cleared, and the transfer type goes back to None before the
            /// options page is shown.
            /// </summary>
            protected override void ChangeAccount()
            {
                ISupervisorApproval oSPAPROV = (ISupervisorApproval) CompList.GetByID(m_SUPOVR);

                if (oSPAPROV!= null)
                    oSPAPROV.Clear();

                // Resetting here means a transfer type chosen in an earlier attempt cannot carry
                // into this one.
                ChangeAccountTransferType = BillingAccountChangeTransferType.None;

                String sTitle = "Account Change Options";
                LoadLocalString(ref sTitle, "ProjBillAcctChngOptionPageTitle");

                // Opens the options page as a 450 by 425 modal, then pushes its name. InitialLoad
                // sees that page on top of the stack and fills in the prompt label.
                this.OpenModalWindow(PagePath+"/ProjBillAcctChngOptionPage.aspx", 450, 425, sTitle);

                AddCurrentPage("ProjBillAcctChngOptionPage.aspx");
            }
        #endregion

        #region MapDrawer event handlers
        /// <summary>
        /// Tries to find the requested Key from the child applet Welririx.Property.AddressFullApplet. If it cannot find it, it returns 1
        /// </summary>
        /// <param name="sMoniker">The moniker of the child applet that holds the saved address key</param>
        /// <param name="nPrimaryKey">Stores the address key from AddressFullApplet</param>
        private Result GetPrimaryKey(string sMoniker, out int nPrimaryKey)
        {
            // Walks ChildDelegates until one has a matching moniker, reads that child's
            // "PrimaryKey" property and stops. If no child matches, or the property is null, the
            // result stays 1. The return value is always Success. For example, with no
            // AddressFullApplet child, the save path stores 1 as the address key. The (int) cast
            // needs a boxed int.
            int nRetVal = 1;
            Result oResult = Result.Success;
            if (ChildDelegates.Count > 0)
            {
                foreach (VisualDelegate oChild in ChildDelegates)
                {
                    if (oChild != null)
                    {
                        if (oChild.Moniker.CompareTo(sMoniker) == 0)
                        {
                            // The loop breaks on the first matching moniker, so later children
                            // with the same moniker are never read.
                            object oObj = GetDelegateProperty(oChild, "PrimaryKey");
                            if (oObj != null)
                                nRetVal = (int)oObj;
                            break;
                        }
                    }
                }
            }
            nPrimaryKey = nRetVal;
            return oResult;
        }

        #endregion

        #region Init
        protected override Result SetDefaultValues()
        {
            Result oResult = Result.Success;
            try
            {
                // Names the project application as the main component, using the same ID it is
                // stored under in CompList below.
                this.MainComponent = m_APPROJ;

                Stack aPageNav;
                // A fresh empty stack replaces any earlier navigation history each time defaults
                // are set. The pages pushed later by InitView and the dialogs therefore start from
                // nothing.
                aPageNav = new Stack();
                if (aPageNav != null)
                    SaveStateValue(m_PAGENAV, aPageNav);

                // load the default values
                oResult = base.SetDefaultValues();

                // CompList is emptied after the base defaults run, so only the components added
                // below remain.
                if (CompList != null)
                    CompList.Clear();

                //
                // You will need to load the component in CompList
                //
                CompList.Add(NewComponent("Welririx.CDR.Project.ProjectApplication", Context.CurrentUser), m_APPROJ);

                //
                // Supervisor Approval
                //
                if (CompList.GetByID(m_SUPOVR) == null)
                {
                    ISupervisorApproval oSPAPROV;
                    // The supervisor approval component is added only when no component is already
                    // registered under m_SUPOVR, and only if creation returned an object.
                    oSPAPROV = (ISupervisorApproval)ServerApplication.NewComponent("Welririx.CDR.Project.SupervisorApproval", null, CurrentUser);
                    if (oSPAPROV != null)
                        CompList.Add(oSPAPROV, m_SUPOVR);
                }


            }
            catch(Exception exc)
            {
                // An exception is shown in an error box and is not rethrown. The caller receives
                // whatever oResult held when the exception occurred.
                OpenErrorBox(exc);
            }
            return oResult;
        }

        #endregion

        protected override void CleanUpStateSettings()
        {
            // Every state value this class writes is removed, along with the session popup source.
            // Clearing HasAsset makes its next read recompute it from the template setup and the
            // license.
            base.CleanUpStateSettings();
            this.ClearStateValue("PrimarySite");
            this.ClearStateValue("PrimarySiteRequired");
            this.ClearStateValue("AssociatedSiteRequired");
            this.ClearStateValue("PrimarySiteDisplayOnly");
            VContext.Session.Remove(SessionPopupSource);
            this.ClearStateValue(m_PAGENAV);
            
            ClearStateValue("HasAsset");
            ClearStateValue("DisableAssetControl");
            ClearStateValue("OriginalAsset");
        }

        public override Result InitView(object objKey)
        {
            Result oResult = Result.Success;
            try
            {
                // objKey must be a boxed int project application key. Any other type makes the
                // cast throw, and the catch block below shows that in an error box.
                int nAPSUAPPKEY = (int) objKey;
                IProjectApplication oPA = (IProjectApplication) CompList.GetByID(m_APPROJ);

                oPA.ProjectApplicationKey = nAPSUAPPKEY;
                oResult = oPA.LoadByKey();

                // The change-sites page opens at 985 by 836 only after a successful load, and its
                // name is pushed so InitialLoad recognises it. A failed load is turned into an
                // exception, so it reaches the same error box, and the failed result is returned.
                if (oResult.IsSuccess)
                {
                    oResult = OpenWindow(PagePath+"/ProjChangeSiteProperty.aspx", 985, 836);
                    AddCurrentPage("ProjChangeSiteProperty.aspx");
                }
                else
                    throw new Exception(oResult.Description);
                
            }
            catch(Exception exc)
            {
                OpenErrorBox(exc);
            }
                
            return oResult;
        }
        #region InitialLoad
        protected override Result InitialLoad()
        {
            Result oResult = base.InitialLoad();

            // The page on top of the navigation stack decides which setup runs. An empty string,
            // from a missing stack, matches none of the three pages, and only the base load
            // happens.
            String sPage = GetCurrentPage();
            if (sPage.CompareTo("ProjChangeSiteProperty.aspx") == 0)
            {
                IProjectApplication oPA = (IProjectApplication) CompList.GetByID(m_APPROJ);

                if (oPA != null)
                {
                    //Default primary location is address
                    int nsitecount = 0;
                    // Keys of 0 and 1 count as no site. Each site kind that holds a real key adds
                    // one to the count and overwrites PrimarySite. The checks run in the order
                    // address, parcel, property, asset, so the last populated kind wins. For
                    // example, parcel 57 with property 12 gives count 2 and "property", which the
                    // multiple-site branch below then resets.
                    PrimarySite = "address";

                    // Validate that there is only one Primary Location
                    if (oPA.Address.AddressKey != 1 && oPA.Address.AddressKey != 0)
                    {
                        nsitecount++;
                        PrimarySite = "address";
                    }

                    if (oPA.Parcel.ParcelKey != 0 && oPA.Parcel.ParcelKey != 1)
                    {
                        nsitecount++;
                        PrimarySite = "parcel";
                    }
                    if (oPA.Property.PropertyKey != 0 && oPA.Property.PropertyKey != 1)
                    {
                        nsitecount++;
                        PrimarySite = "property";
                    }

                    if(oPA.Asset.AssetKey != 0 && oPA.Asset.AssetKey != 1)
                    {
                        nsitecount++;
                        PrimarySite = "asset";
                        // The application's current asset details are saved into OriginalAsset.
                        // OnSelectSiteRule can then restore them when the asset kind is picked
                        // again while the control is disabled.
                        OriginalAsset.Asset.AssetKey = oPA.Asset.AssetKey;
                        OriginalAsset.LinearFromFeet = oPA.LinearFromFeet;
                        OriginalAsset.LinearFromMeters = oPA.LinearFromMeters;
                        OriginalAsset.LinearToFeet = oPA.LinearToFeet;
                        OriginalAsset.LinearToMeters = oPA.LinearToMeters;
                        OriginalAsset.BuildingFloor.FloorDetailKey = oPA.BuildingFloor.FloorDetailKey;
                        OriginalAsset.BuildingRoom.RoomDetailKey = oPA.BuildingRoom.RoomDetailKey;

                        // When the application already has an asset but the license or template
                        // would hide assets, the asset option is still shown, so the existing site
                        // stays visible. The asset control is disabled, so it cannot be edited.
                        if(!HasAsset)
                        {
                            //We want to show asset now...
                            HasAsset = true;

                            //And just disable
                            DisableAssetControl = true;
                        }
                    }

                    // Adds the "asset" choice to ddbSiteType at run time. Without it,
                    // SwapInfoControl could not select "asset" in the dropdown.
                    if(HasAsset)
                    {
                        //
                        // GET REFERENCE to DDB
                        //
                        DropDownBox oDDB = (DropDownBox)FindControl("ddbSiteType");

                        // SET UP DATA for the NEW ITEM and the Children.
                        //
                        DropDownItem dditem = new DropDownItem();

                        // ADD THE ITEMS to the Menu
                        if (oDDB != null && dditem != null)
                        {
                            dditem.ID = "ddiAsset";
                            dditem.Value = "asset";
                            dditem.Text = "Asset";
                            dditem.Image = "";
                            oDDB.AddItem(dditem);
                        }
                    }
                    // With more than one primary kind set, the user is told, and Address, Parcel
                    // and Property are set to null with the kind reset to "address". The Asset
                    // reference, and any OriginalAsset already captured, are not touched here.
                    if (nsitecount > 1)
                    {
                        OpenMessageBox("This application has more than one primary location. Clearing all primary locations. Set a new primary location.");
                        oPA.Address = null;
                        oPA.Parcel = null;
                        oPA.Property = null;
                        PrimarySite = "address";
                    }
                }
                // The order is fixed: access rights, grid refresh, constraints only once the
                // process state key is above 1, then SwapInfoControl last. That way the info view
                // reflects a PrimarySite that a "No" constraint may have changed to "blank".
                IProjectApplication oAPSUAPP = (IProjectApplication) CompList.GetByID(m_APPROJ);
                if (oAPSUAPP != null)
                {
                    oResult += SetAccess();
                    oResult += LoadSitesGrids();
                    if (oAPSUAPP.ProcessState.ProcessStateKey > 1)
                    {
                        oResult += InitialLoadCheckConstraints();
                    }
                    oResult += SwapInfoControl();
                }
            }
            else if (sPage.CompareTo("ProjBillAcctChngOptionPage.aspx") == 0)
            {
                // Set the account change prompt message.
                String sMsg = "Changing the primary site will also change the associated account.  ";
                // The English prompt is the fallback. Passing it by ref lets the localized string
                // stored under that ID replace it before it is written into Label12.
                LoadLocalString(ref sMsg, "BillAcctChangePromptMessage");
                SetControlValue("Label12", sMsg);
            }
            else if (sPage.CompareTo("ProjPrimaryChkBillAcctChng.aspx") == 0)
            {
                // When the transfer needs no approval, the supervisor group and its two edit boxes
                // are hidden and disabled. The user name box is made optional, so page validation
                // does not demand credentials that cannot be entered.
                if (!TransferRequiresApproval())
                {
                    GroupBox oGroup = (GroupBox)FindControl("gbSupApproval");
                    if (oGroup != null)
                    {
                        oGroup.Visible=false;
                        EditBox sUser = (EditBox)FindControl("ebsupusername");
                        if (sUser != null)
                        {
                            sUser.Visible = false;
                            sUser.Required = false;
                            sUser.Enabled = false;
                        }
                        EditBox sPassword = (EditBox)FindControl("ebSupPassword");
                        if (sPassword != null)
                        {
                            sPassword.Visible = false;
                            sPassword.Enabled = false;
                        }
                    }

                    // The comments group takes the Top and Left style values of the hidden
                    // supervisor group, so it appears where the approval fields would have been.
                    GroupBox oComments = (GroupBox)FindControl("gbComments");
                    if (oComments != null)
                    {
                        oComments.Style["Top"] = oGroup.Style["Top"];
                        oComments.Style["Left"] = oGroup.Style["Left"];
                    }
                }
            }
            return oResult;
        }
        #endregion

        /// <summary>
        /// Runs the base load for the given id, then applies the state flags that
        /// InitialLoadCheckConstraints set earlier to the site controls. On the change-sites page
        /// only, control names are resolved through GetDecoratedName.
        /// </summary>
        protected override Result InitialLoad(string id) 
        { 
            Result oResult = Result.Success;
            oResult = base.InitialLoad(id);

            String sPage = GetCurrentPage();
            if (sPage.CompareTo("ProjChangeSiteProperty.aspx") == 0)
            {
                //This sets appropriate sites as required.
                if (PrimarySiteRequired)
                {
                    // Required takes precedence: all four primary site inputs (address, parcel ID,
                    // property ID and asset) are marked required. The display-only branch runs
                    // only when Required is false. It puts the address control into display mode
                    // and disables the other three.
                    AddressControl oUCCAddress = (AddressControl)FindControl(GetDecoratedName("uccProjApplicationAddress"));
                    if (oUCCAddress != null)
                        oUCCAddress.Required = true;

                    EditBox ebParcel = (EditBox)FindControl(GetDecoratedName("ebParcelID"));
                    if (ebParcel != null)
                        ebParcel.Required = true;

                    EditBox hebProperty = (EditBox)FindControl(GetDecoratedName("hebPropertyID"));
                    if (hebProperty != null)
                        hebProperty.Required = true;

                    AssetControl ebAsset = (AssetControl) FindControl(GetDecoratedName("AssetControl1"));
                    if(ebAsset != null)
                        ebAsset.AssetRequired = true;
                }
                // Displays the primary site, but doesn't allow for changing the primary site
                else if (PrimarySiteDisplayOnly)
                {
                    AddressControl oUCCAddress = (AddressControl)FindControl(GetDecoratedName("uccProjApplicationAddress"));
                    if (oUCCAddress != null)
                        oUCCAddress.Type = AddressControlBase.ControlType.Display;

                    EditBox ebParcel = (EditBox)FindControl(GetDecoratedName("ebParcelID"));
                    if (ebParcel != null)
                        ebParcel.Enabled = false;

                    EditBox hebProperty = (EditBox)FindControl(GetDecoratedName("hebPropertyID"));
                    if (hebProperty != null)
                        hebProperty.Enabled = false;

                    AssetControl ebAsset = (AssetControl) FindControl(GetDecoratedName("AssetControl1"));
                    if(ebAsset != null)
                        ebAsset.AssetControlEnabled = false;
                }

                // This runs independently of the two constraint flags, but only after a successful
                // base load. The asset control is disabled and lbAssetDisable shows the localized
                // "AssetIsCurrentlyDisabled" text.
                if(oResult.IsSuccess && DisableAssetControl)
                {
                    AssetControl ebAsset = (AssetControl) FindControl(GetDecoratedName("AssetControl1"));
                    if(ebAsset != null)
                        ebAsset.AssetControlEnabled = false;

                    Label lbDisabled = (Label) FindControl("lbAssetDisable");
                    if(lbDisabled != null)
                        lbDisabled.Text = LoadLocalString("AssetIsCurrentlyDisabled");
                }
            }

            return oResult; 
        } 

        #region CurrentPage
        /// <summary>
        /// Pushes a page name so the next InitialLoad can tell which page it is preparing. It does
        /// nothing if the stack is not in state.
        /// </summary>
        private void AddCurrentPage(String sCurrentPageUrl)
        {
            Stack aPageNav;
            aPageNav = (Stack)GetStateValue(m_PAGENAV);
            if (aPageNav != null)
                aPageNav.Push(sCurrentPageUrl);
        }

        /// <summary>
        /// Pops the current page, then peeks at the one beneath it, which stays on the stack. It
        /// needs at least two entries, because Stack.Pop and Stack.Peek throw
        /// InvalidOperationException on an empty stack. For example, bottom to top
        /// [ProjChangeSiteProperty.aspx, ProjPrimaryChkBillAcctChng.aspx] returns
        /// ProjChangeSiteProperty.aspx and leaves only that entry.
        /// </summary>
        private String GetPreviousPage()
        {
            String sPreviousPageUrl = "";
            Stack aPageNav;
            aPageNav = (Stack)GetStateValue(m_PAGENAV);
            //Pop current page off stack
            if (aPageNav != null)
            {
                //this pop removes the current page from the stack
                aPageNav.Pop();
                //this peek retrieves the previous page, which is now at the top
                sPreviousPageUrl = (String)aPageNav.Peek();
            }

            return sPreviousPageUrl;
        }

        /// <summary>
        /// Reads the top entry without removing it. It returns an empty string only when the stack
        /// itself is missing, and Peek throws if the stack exists but is empty.
        /// </summary>
        private String GetCurrentPage()
        {
            String sPageUrl = "";
            Stack aPageNav;
            aPageNav = (Stack)GetStateValue(m_PAGENAV);
            if (aPageNav != null)
            {
                sPageUrl = (String)aPageNav.Peek();
            }

            return sPageUrl;
        }
        #endregion

        #endregion

        #region Command Handlers
        #region Dsgn_If_Dechk_DataTypes
        /// <summary>
        /// Refreshes gAddressesGrid if that control holds a GridState. Otherwise it refreshes every
        /// GridState found among the context's control values. The return value is NoDataFound in
        /// both cases.
        /// </summary>
        public Result RefreshCurrentGrid()
        {
            Result oResult = Result.NoDataFound;

            Object oValue = GetControlValue("gAddressesGrid");

            if (oValue is GridState)
                ((GridState)oValue).Refresh(true);
            else
            {
                IDictionaryEnumerator eEnum = VContext.ControlValues.GetEnumerator();

                if (eEnum != null)
                {
                    while (eEnum.MoveNext())
                    {
                        if (eEnum.Value is GridState)
                        {
                            GridState gs = eEnum.Value as GridState;
                            gs.Refresh(true);
                        }
                    }
                }
            }

            return oResult;
        }
        #endregion

        #region <Event Handlers>
        /// <summary>
        /// Emptying CompList drops the in-memory application, so nothing edited on this page is
        /// kept once the view closes.
        /// </summary>
        public void OnProjChangeSitePropertyCancel()
        {
            CompList.Clear();
            CloseView(false);
        }


        /// <summary>
        /// Save runs as a chain of gates: page controls, child applets, the duplicate check against
        /// the primary site, and the associated-site constraint. Next come the address child's
        /// validation and the rebuild of linked locations. Only then is the primary key fixed and
        /// the update made, either directly or through the billing check. Each gate runs only if
        /// the earlier ones succeeded.
        /// </summary>
        public Result OnProjChangeSitePropertySave()
        {
            Result oResult = Result.Success;
            IProjectApplication oPA = (IProjectApplication) CompList.GetByID(m_APPROJ);

            if (ValidatePageControls())
            {
                if (oResult.IsSuccess)
                {
                    // Validate the containing controls
                    //
                    oResult = ValidateChildApplets();

                    // CONTROLS are Valid Perform any Final Processing and Update
                    //
                    if (oResult.IsSuccess && oResult.Severity == ResultSeverity.Success && oPA != null)
                    {
                        // Despite its name, the flag starts true and becomes false when any
                        // associated site of the same kind equals the primary site. False then
                        // produces the "Duplicate Site" error. For example, primary parcel 57 with
                        // an associated parcel 57 fails.
                        bool bDuplicateSite = true;
                        foreach (IAssociatedProperty oProp1 in oPA.AssociatedProperties)
                        {
                            switch (oProp1.Type)
                            {
                                case ApplicationSiteOption.Address:
                                    if (oProp1.Address.AddressKey == oPA.Address.AddressKey)
                                        bDuplicateSite = false;
                                    break;
                                case ApplicationSiteOption.Parcel:
                                    if (oProp1.Parcel.ParcelKey == oPA.Parcel.ParcelKey)
                                        bDuplicateSite = false;
                                    break;
                                case ApplicationSiteOption.Property:
                                    if (oProp1.Property.PropertyKey == oPA.Property.PropertyKey)
                                        bDuplicateSite = false;
                                    break;
                                case ApplicationSiteOption.Asset:
                                    // Asset sites must match on the key, floor, room and all four
                                    // linear measures. The measures are compared after rounding to
                                    // 4 decimals, so 12.34561 and 12.34564 both become 12.3456 and
                                    // count as equal.
                                    if (oProp1.Asset.AssetKey == oPA.Asset.AssetKey && 
                                        oProp1.BuildingFloor.FloorDetailKey == oPA.BuildingFloor.FloorDetailKey && 
                                        oProp1.BuildingRoom.RoomDetailKey == oPA.BuildingRoom.RoomDetailKey && 
                                        Math.Round(oProp1.LinearFromFeet, 4) == Math.Round(oPA.LinearFromFeet, 4) && 
                                        Math.Round(oProp1.LinearFromMeters, 4) == Math.Round(oPA.LinearFromMeters, 4) && 
                                        Math.Round(oProp1.LinearToFeet, 4) == Math.Round(oPA.LinearToFeet, 4) && 
                                        Math.Round(oProp1.LinearToMeters, 4) == Math.Round(oPA.LinearToMeters, 4))
                                        bDuplicateSite = false;
                                    break;
                            }
                        }
                        if(bDuplicateSite == false)
                            oResult = new Result(2290974L, ResultSeverity.Error, "Duplicate Site");

                        // With the constraint active and no error so far, only associated sites
                        // not flagged as linked locations are counted. A count of zero sets the
                        // "Contraints failed" error.
                        bool bAssociatedSiteConstraint = true;

                        if (AssociatedSiteRequired && oResult.IsSuccess)
                        {
                            int nCount = 0;
                            foreach (IAssociatedProperty oProp2 in oPA.AssociatedProperties)
                            {
                                if (!oProp2.isLinkedLocation)
                                    nCount++;
                            }
                            if(nCount <= 0)
                                bAssociatedSiteConstraint = false;
                        }
                        if(!bAssociatedSiteConstraint)
                            oResult = new Result(2290975L, ResultSeverity.Error, "Contraints failed");

                        if (oResult.IsSuccess)
                        {

                            if (bDuplicateSite == true)
                            {
                                // The address child applet validates itself. Any severity other
                                // than Success returns Result.Success straight away, without
                                // saving and without passing the validation outcome to the caller.
                                oResult = CheckAddress();
                                if (oResult.Severity != ResultSeverity.Success)
                                    return Result.Success;

                                // Linked locations are rebuilt from whichever primary key is set.
                                // Any failure in that step is replaced by the generic "Linked Site
                                // Error" result.
                                if (oResult.IsSuccess)
                                    oResult = FillLinkedLocation();

                                if (!oResult.IsSuccess)
                                    oResult = new Result(2290973L, ResultSeverity.Error, "Linked Site Error");

                                //
                                // Now we can perform changes
                                //
                                if (oResult.IsSuccess)
                                {
                                    // For an address primary, the key comes from the address child
                                    // applet, or 1 if that child is absent. It is then written
                                    // into the application, and linked locations and grids are
                                    // refreshed for it.
                                    int nPrimaryKey = 1;
                                    if (PrimarySite.Equals("address"))
                                    {
                                        // The Location value is saved before the linked-location
                                        // refill and written back afterwards. Whatever the refill
                                        // and grid refresh do to it is therefore not kept.
                                        string sLocation = oPA.Location;

                                        GetPrimaryKey("Welririx.Property.AddressFullApplet", out nPrimaryKey);

                                        oPA.Address.AddressKey = nPrimaryKey;
                                        oResult = FillLinkedLocation(ApplicationSiteOption.Address, nPrimaryKey);
                                        oResult += LoadSitesGrids();
                                        oPA.Location = sLocation;
                                    }
                                    else
                                    {
                                        // Any other primary kind empties the address and sets its
                                        // key to 1, the value this class treats as no address.
                                        oResult = oPA.Address.Clear();
                                        oPA.Address.AddressKey = 1;
                                    }

                                    if (oResult.IsSuccess)
                                    {
                                        // With the billing license, HasAccountChanged decides the
                                        // path. A non-success result skips both the update and
                                        // UpdateAccountKey and is returned unchanged. A success
                                        // result with code 2290988 also skips the update here.
                                        if (CurrentUser.HasPurchasedServerLicense("CDR Billing"))
                                        {
                                            oResult = HasAccountChanged(oPA, (short)oPA.ApplicationType.AccountTypeConfiguration);

                                            //If the result is not successful, then the billing
                                            //process is NOT being called.  We can safely assume
                                            //the account key is still the same and just perform
                                            //the update.
                                            if (oResult.IsSuccess)
                                            {
                                                // For any other successful code, the sites are
                                                // updated and the view closes. UpdateAccountKey then
                                                // runs only if that update succeeded.
                                                if (oResult.Code != 2290988)
                                                {
                                                    //
                                                    // Process the actual update
                                                    //
                                                    oResult = ProcessSiteUpdate(oPA, true);

                                                    if (oResult.IsSuccess)
                                                        oResult = UpdateAccountKey(oPA);

                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Without the billing license there is no account
                                            // check, and the sites are written directly.
                                            oResult = ProcessSiteUpdate(oPA, true);
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }


            return oResult;
        }

        /// <summary>
        /// Reconciles the stored associated property rows with the in-memory list inside one named
        /// transaction on a freshly loaded collection. Stored rows missing from memory are deleted,
        /// then the application is updated. The transaction commits on success and rolls back on
        /// failure. bCloseView is false when the billing flow needs to keep control after the
        /// update.
        /// </summary>
        private Result ProcessSiteUpdate(IProjectApplication oAPPROJ, bool bCloseView)
        {
            Result oResult = Result.Success;

            //
            // Deal with the prj_associatedproperty records
            //
            IAssociatedPropertyCollection oExistingAsocProps = (IAssociatedPropertyCollection) NewComponent("Welririx.CDR.Project.AssociatedPropertyCollection");
                    
            if (oExistingAsocProps != null)
            {

                oExistingAsocProps.ProjectApplication = oAPPROJ.ProjectApplicationKey;
                // Stored rows are loaded by the application key, so the comparison below sees what
                // the database holds, not what the page has edited.
                oResult = oExistingAsocProps.Load();

                if (oResult.IsSuccess)
                {
                    //
                    // Start an explicit transaction
                    //
                    oExistingAsocProps.BeginTransaction("Update Sites");

                    foreach (IAssociatedProperty oExisting in oExistingAsocProps)
                    {
                        // The flag stays true unless a row with the same key is still in memory,
                        // so true means the user removed it. For example, stored keys 3, 4 and 5
                        // with memory keys 3 and 5 delete key 4.
                        bool bFoundAssocProp = true;

                        foreach (IAssociatedProperty oPA in oAPPROJ.AssociatedProperties)
                        {
                            if (oExisting.AssociatedPropertyKey == oPA.AssociatedPropertyKey)
                            {
                                bFoundAssocProp = false;
                                break;
                            }
                        }

                        // The oResult check means that, after the first failed deletion, the
                        // remaining removed rows are left alone and the update below is skipped.
                        if (bFoundAssocProp && oResult.IsSuccess)
                        {
                            IAssociatedProperty oAPSUAPSPR = (IAssociatedProperty) NewComponent("Welririx.CDR.Project.AssociatedProperty");

                            if (oAPSUAPSPR != null)
                            {
                                oAPSUAPSPR.AssociatedPropertyKey = oExisting.AssociatedPropertyKey;
                                // Each row to delete is loaded again by its key into its own
                                // component before DeleteAssociatedProperty runs on it.
                                oResult = oAPSUAPSPR.LoadByKey();
                                if (oResult.IsSuccess)
                                {
                                    oResult += oAPSUAPSPR.DeleteAssociatedProperty();
                                }
                            }
                            else
                            {
                                OpenMessageBox("Cannot create AssociatedProperty component.");
                            }
                        }
                    }

                    if (oResult.IsSuccess)
                    {
                        // UpdateApplication runs only if every deletion succeeded, with
                        // ProcessCollectionsRecursively set on the application beforehand.
                        oAPPROJ.ProcessCollectionsRecursively = true;
                        oResult = oAPPROJ.UpdateApplication();
                    }

                    if (oResult.IsSuccess)
                    {
                        oExistingAsocProps.CommitTransaction("Update Sites");

                        int nAPSUAPPKEY = oAPPROJ.ProjectApplicationKey;
                        String sAPSUAPPREFNBR = oAPPROJ.ApplicationNumber;

                        // After the commit, the view closes with the success message and reopens
                        // the application viewer for the same key. This happens only when the
                        // caller asked for it.
                        if (bCloseView)
                            CloseView(nAPSUAPPKEY, null, true, true, nAPSUAPPKEY, "Successfully changed sites for Application #", sAPSUAPPREFNBR, "", "Welririx.CDR.Project.ProjApplicationViewerApplet", nAPSUAPPKEY);
                    }
                    else
                    {
                        // On failure the grids are refreshed before the rollback, so the page
                        // keeps showing the in-memory list.
                        LoadSitesGrids();
                        oExistingAsocProps.RollBackTransaction("Update Sites");
                    }
                }
                else
                {
                    oExistingAsocProps.RollBackTransaction("Update Sites");
                }
            }
            else
            {
                OpenMessageBox("Cannot create AssociatedProperty collection component.");
            }
                
            return oResult;
        }
        #endregion <Event Handlers>

        #region Applet Launching and Closing
        /// <summary>
        /// Opens the application type popup, scoped by the given menu path. Closing it calls
        /// APTypePopupClosed with the grid state.
        /// </summary>
        public void APTypePopupSearch()
        {
            // call up the popup applet
            string where = "/Application/Start Application/Start Application";
            CallChildApplet("Welririx.CDR.Project.ProjApplTypePopupApplet", new EventDelegate(APTypePopupClosed), true, where);

        }

        /// <summary>
        /// Walks every cell of every selected row, skipping cells whose column has no ID. A cell
        /// bound to the type key is parsed and applied when above 1. A cell bound to the type name
        /// is written into the control that raised the event.
        /// </summary>
        public Result APTypePopupClosed(params object[] val)
        {
            // pass the gridstate back and do whatever you like
            if (val != null)
                if (val.Length > 0)
                    if (val[0] is GridState)
                    {
                        GridState poGrid = val[0] as GridState;
                        if (poGrid != null)
                            if (poGrid.SelectedRows.Count > 0)
                                foreach (GridState.GridRow poRow in poGrid.SelectedRows)
                                    foreach (GridState.GridCell poCell in poRow.Cells)
                                        if (poCell.Column.ID != null)
                                            if (poCell.Column.Bind.CompareTo("ApplicationType.ApplicationTypeKey") == 0)
                                            {
                                                // Int32.Parse throws if the cell text is not a whole
                                                // number. Keys of 1 or less are ignored, so the
                                                // application keeps its type.
                                                Int32 piKey = Int32.Parse(poCell.Value.ToString());
                                                if (piKey > 1)
                                                {
                                                    IProjectApplication oPA = (IProjectApplication)CompList.GetByID(m_APPROJ);
                                                    if (oPA != null)
                                                        oPA.ApplicationType.ApplicationTypeKey = piKey;
                                                }
                                            }
                                            else if (poCell.Column.Bind.CompareTo("ApplicationType.ApplicationType") == 0)
                                                SetControlValue(VContext.SourceID, poCell.Value.ToString());
                    }

            return Result.Success;
        }

        /// <summary>
        /// The source control ID is stored in session before the popup opens. The close callback
        /// needs it to know which control to fill.
        /// </summary>
        public Result ProjApplicationsPopup()
        {
            Result oResult = Result.Success;
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            oResult = CallChildApplet("Welririx.CDR.Project.ProjApplicationsPopupApplet", new EventDelegate(PopupClosed), true);
            return oResult;
        }

        /// <summary>
        /// Acts only on a GridState together with a stored source control. The session entry is
        /// removed before use, so a later popup cannot reuse a stale target. The control is set
        /// only when a key was selected, as its string form.
        /// </summary>
        public Result PopupClosed(params object[] info)
        {
            if (info != null && info.Length > 0 && info[0] is GridState && VContext.Session[SessionPopupSource] != null)
            {
                String controlName = (String)VContext.Session[SessionPopupSource];
                VContext.Session.Remove(SessionPopupSource);

                GridState item = info[0] as GridState;
                if (item.SelectedKey != null)
                    return SetControlValue(controlName, Converter.CastToString(item.SelectedKey));
            }
            return Result.Success;
        }

        /// <summary>
        /// Both grids are found by part of their name and refreshed from their data sources. A grid
        /// that is not found is skipped, and the result is always Success.
        /// </summary>
        public Result LoadSitesGrids()
        {
            Result oResult = Result.Success;

            GridState gsGrid = (GridState) GetControlValueContaining("grLinkSite");
            GridState gsGrid2 = (GridState) GetControlValueContaining("grAssocProp");

            if (gsGrid != null)
            {
                gsGrid.Refresh(true);
            }

            if (gsGrid2 != null)
            {
                gsGrid2.Refresh(true);
            }

            return oResult;
        }

        /// <summary>
        /// Removes every associated site flagged as a linked location from the in-memory
        /// application. Entries the user added, which are never flagged, stay. The grids are
        /// refreshed whether or not the application was found, and the returned result is that of
        /// the last removal.
        /// </summary>
        public Result ClearLinkedLocation()
        {
            Result oResult = Result.Success;

            //
            // Remove any record that is linked to the Address
            //
            IProjectApplication oAPSUAPP = (IProjectApplication) CompList.GetByID(m_APPROJ);

            if (oAPSUAPP != null)
            {
                // Matches are gathered into a separate collection first. The removal loop then
                // walks that copy, not AssociatedProperties, which it changes.
                IAssociatedPropertyCollection oExistingPrjAsocProps =
                    (IAssociatedPropertyCollection)
                    NewComponent("Welririx.CDR.Project.AssociatedPropertyCollection", CurrentUser);

                //
                // Collect records to delete
                //
                foreach (IAssociatedProperty oExisting in oAPSUAPP.AssociatedProperties)
                {
                    if (oExisting.isLinkedLocation)
                        oExistingPrjAsocProps.Add(oExisting);
                }
                //
                // Delete linked properties
                //
                foreach (IAssociatedProperty oAPSUAPSPR in oExistingPrjAsocProps)
                {
                    oResult = oAPSUAPP.AssociatedProperties.Remove(oAPSUAPSPR);
                }
            }

            LoadSitesGrids();

            return oResult;
        }

        /// <summary>
        /// Picks one primary key above 1, in the order address, property, parcel, asset. This order
        /// differs from InitialLoad's. For example, address 1, property 0 and parcel 88 use the
        /// parcel. With none set, linked locations are only cleared.
        /// </summary>
        private Result FillLinkedLocation()
        {
            Result oResult = Result.Success;

            IProjectApplication oAPSUAPP = (IProjectApplication) CompList.GetByID(m_APPROJ);
            if (oAPSUAPP != null)
            {

                if(oAPSUAPP.Address.AddressKey > 1)
                    oResult = FillLinkedLocation(ApplicationSiteOption.Address, oAPSUAPP.Address.AddressKey);
                else if(oAPSUAPP.Property.PropertyKey > 1)
                    oResult = FillLinkedLocation(ApplicationSiteOption.Property, oAPSUAPP.Property.PropertyKey);
                else if (oAPSUAPP.Parcel.ParcelKey > 1)
                    oResult = FillLinkedLocation(ApplicationSiteOption.Parcel, oAPSUAPP.Parcel.ParcelKey);
                else if(oAPSUAPP.Asset.AssetKey > 1)
                    oResult = FillLinkedLocation(ApplicationSiteOption.Asset, 
                        oAPSUAPP.Asset.AssetKey);
                else
                    oResult = ClearLinkedLocation();
            }

            return oResult;
        }

        /// <summary>
        /// Stores the key on the matching primary reference only when it is above 1. Otherwise the
        /// reference keeps its current key. In both cases the linked entries are cleared and the
        /// application's FillLinkedProperties rebuilds them.
        /// </summary>
        public Result FillLinkedLocation(ApplicationSiteOption type, int key)
        {
            Result oResult = Result.Success;

            IProjectApplication oAPSUAPP = (IProjectApplication)CompList.GetByID(m_APPROJ);

            if (oAPSUAPP != null)
            {
                // For example, Parcel with key 1 leaves the parcel key as it was, yet still clears
                // and refills linked locations from the existing keys.
                if (key > 1)
                {
                    switch (type)
                    {
                        case ApplicationSiteOption.Address:
                            oAPSUAPP.Address.AddressKey = key;
                            break;
                        case ApplicationSiteOption.Parcel:
                            oAPSUAPP.Parcel.ParcelKey = key;
                            break;
                        case ApplicationSiteOption.Property:
                            oAPSUAPP.Property.PropertyKey = key;
                            break;
                        case ApplicationSiteOption.Asset:
                            oAPSUAPP.Asset.AssetKey = key;
                            break;
                    }
                }

                // Clearing first removes the linked entries of the previous primary site before
                // FillLinkedProperties adds new ones. The refill runs only if the clear succeeded.
                oResult = ClearLinkedLocation();

                if (oResult.IsSuccess)
                    oResult = oAPSUAPP.FillLinkedProperties();
            }

            return oResult;
        }

        /// <summary>
        /// Asks the address child applet to run its OnValidate and returns that result. With no
        /// address child, the result is Success.
        /// </summary>
        private Result CheckAddress()
        {
            Result oResult = Result.Success;

            VisualDelegate oChild = FindChild("Welririx.Property.AddressFullApplet");
            if (oChild != null)
            {
                return CallChildApplet(oChild, "OnValidate");
            }

            return oResult;
        }


        /// <summary>
        /// Each component chosen on the map becomes a new associated site entry. It is passed
        /// through OnAssocPopupClosed, so the same key and duplicate checks apply as for popup
        /// additions. The return value is always Success.
        /// </summary>
        public Result OnSelectFromMapDrawer(ComponentList complist)
        {
            Result oResult = Result.Success;

                IDictionaryEnumerator eEnum = (IDictionaryEnumerator)complist.GetEnumerator();
                if (eEnum != null)
                {
                    while (eEnum.MoveNext())
                    {
                        object[] oArray = new object[1];
                        IComponent oComp = eEnum.Value as IComponent;
                        // A new entry is created for every component. An asset while HasAsset is
                        // false, or an unrecognised kind, keeps the entry's initial type and keys.
                        // OnAssocPopupClosed adds it only if its type has a key above 1.
                        IAssociatedProperty oAsset = NewComponent<IAssociatedProperty>();
                        if (oComp != null)
                        {
                            if (oComp is IAddress)
                            {
                                oAsset.Address.AddressKey = ((IAddress)oComp).AddressKey;
                                oAsset.Type = ApplicationSiteOption.Address;
                            }
                            else if (oComp is IParcel)
                            {
                                oAsset.Parcel.ParcelKey = ((IParcel)oComp).ParcelKey;
                                oAsset.Type = ApplicationSiteOption.Parcel;
                            }
                            else if (oComp is IPropertyInformation)
                            {
                                oAsset.Property.PropertyKey = ((IPropertyInformation)oComp).PropertyKey;
                                oAsset.Type = ApplicationSiteOption.Property;
                            }
                            else if (oComp is Welririx.AssetManagement.IBaseAsset && HasAsset)
                            {
                                oAsset.Asset.AssetKey = ((Welririx.AssetManagement.IBaseAsset)oComp).AssetKey;
                                oAsset.Type = ApplicationSiteOption.Asset;
                            }

                            // The entry is wrapped in a one-element array because
                            // OnAssocPopupClosed takes the popup's params signature.
                            oArray[0] = oAsset;
                            OnAssocPopupClosed(oArray);
                        }
                        else
                        {
                            OpenMessageBox("Unable to get Component from the CompList.");
                        }
                    }
                }

            return oResult;
        }

        /// <summary>
        /// For each component the map reports as removed, associated sites of the same kind and key
        /// are gathered, removed from the in-memory list and the grids refreshed. The stored rows
        /// go only when ProcessSiteUpdate runs on save.
        /// </summary>
        public Result OnRemoveFromMapDrawer(ComponentList complist)
        {
            Result oResult = Result.Success;
            IProjectApplication oPA = (IProjectApplication)CompList.GetByID(m_APPROJ);
            IDictionaryEnumerator eEnum = (IDictionaryEnumerator)complist.GetEnumerator();

            // Matches are gathered here so the removals happen outside the foreach over
            // AssociatedProperties.
            IAssociatedPropertyCollection oAssoc = (IAssociatedPropertyCollection)NewComponent("Welririx.CDR.Project.AssociatedPropertyCollection");

            if (eEnum != null)
            {
                while (eEnum.MoveNext())
                {
                    IComponent oComp = eEnum.Value as IComponent;
                    if (oComp != null)
                    {
                        foreach (IAssociatedProperty apspr in oPA.AssociatedProperties)
                        {
                            //Need to match when assigning to correct assetkey. Otherwise might remove tableviews
                            switch (apspr.Type)
                            {
                                case ApplicationSiteOption.Address:
                                    if (oComp is IAddress && apspr.Address.AddressKey == ((IAddress)oComp).AddressKey)
                                        oAssoc.Add(apspr);
                                    break;
                                case ApplicationSiteOption.Parcel:
                                    if (oComp is IParcel && apspr.Parcel.ParcelKey == ((IParcel)oComp).ParcelKey)
                                        oAssoc.Add(apspr);
                                    break;
                                case ApplicationSiteOption.Property:
                                    if (oComp is IPropertyInformation && apspr.Property.PropertyKey == ((IPropertyInformation)oComp).PropertyKey)
                                        oAssoc.Add(apspr);
                                    break;
                                case ApplicationSiteOption.Asset:
                                    if (oComp is IBaseAsset && apspr.Asset.AssetKey == ((IBaseAsset)oComp).AssetKey)
                                        oAssoc.Add(apspr);
                                    break;
                            }
                        }
                    }
                    else
                        OpenMessageBox("Unable to get Project from the CompList.");

                    // Removal and grid refresh run inside the per-component loop. The returned
                    // result is that of the last refresh.
                    foreach (IAssociatedProperty oApl in oAssoc)
                    {
                        oPA.AssociatedProperties.Remove(oApl);
                    }
                    oResult = RefreshAssocPropGrid();       
                }
            }
            return oResult;
        }

        /// <summary>
        /// Makes a map selection the primary site. The dropdown and the matching key are set first.
        /// OnSelectSiteRule then reads ddbSiteType and clears every other site kind while keeping
        /// the key just set. Linked locations and grids follow.
        /// </summary>
        public Result OnMapDrawerSetLocation(IComponent SelectedComp)
        {
            Result oResult = Result.Success;
            IProjectApplication oPA = (IProjectApplication) CompList.GetByID(m_APPROJ);

            if(oPA == null)
            {
                OpenMessageBox("Unable to get Application from the CompList.");
                return oResult;
            }

            // Only a loaded component whose primary key is an int above 1 is used. Anything else
            // changes nothing and still returns Success.
            if(SelectedComp != null && SelectedComp.IsLoaded && (SelectedComp.PrimaryKey is int && (int)SelectedComp.PrimaryKey > 1))
            {
                if(SelectedComp is IAddress)
                {
                    SetControlValue("ddbSiteType", "address");
                    oPA.Address.AddressKey = ((IAddress)SelectedComp).AddressKey;
                }
                else if(SelectedComp is IParcel)
                {
                    SetControlValue("ddbSiteType", "parcel");
                    oPA.Parcel.ParcelKey = ((IParcel)SelectedComp).ParcelKey;
                }
                else if(SelectedComp is IPropertyInformation)
                {
                    SetControlValue("ddbSiteType", "property");
                    oPA.Property.PropertyKey = ((IPropertyInformation)SelectedComp).PropertyKey;
                }
                else if(SelectedComp is Welririx.AssetManagement.IBaseAsset && HasAsset)
                {
                    SetControlValue("ddbSiteType", "asset");
                    oPA.Asset.AssetKey = ((Welririx.AssetManagement.IBaseAsset)SelectedComp).AssetKey;
                }

                // This check always passes here. A component of no recognised kind, or an asset
                // while HasAsset is false, still runs OnSelectSiteRule with the dropdown
                // unchanged.
                if (oResult.IsSuccess)
                {
                    OnSelectSiteRule();
                    FillLinkedLocation();

                    LoadSitesGrids();
                }
            }

            return oResult;
        }

        public Result PropertyIDPopupSearch()
        {
            Result oResult = Result.Success;

            // call up the popup applet
            oResult = CallChildApplet("Welririx.CDR.PropertySearchPopupApplet", new EventDelegate(PropertyIDPopupClosed), true);
            return oResult;
        }

        /// <summary>
        /// Handles the property search popup result. The application's property key is set to 1
        /// first, so a cancelled or empty selection leaves no property. A first value whose text is
        /// "null" counts as no selection.
        /// </summary>
        public Result PropertyIDPopupClosed(params object[] val)
        {
            Result oResult = Result.Success;

            IProjectApplication oAPSAUPP = (IProjectApplication)CompList.GetByID(m_APPROJ);
            oAPSAUPP.Property.PropertyKey = 1;

            //Convert the event value to GridState
            if (val != null && val.Length > 0 && val[0].ToString() != "null")
            {
                // The first value is cast straight to GridState, and its SelectedKey is unboxed as
                // an int. A value of another type makes either cast throw.
                GridState gs = (GridState)val[0];

                // SELECTED KEY IS AN OBJECT
                //   but in this case we know that it is an int
                int nKEY = (int)gs.SelectedKey;

                // The property is loaded for keys above 1. Linked locations and grids are rebuilt
                // only when that load found data.
                if (nKEY > 1)
                {
                    oAPSAUPP.Property.PropertyKey = nKEY;
                    oResult = oAPSAUPP.Property.LoadByKey();
                    if (oResult.IsSuccess)
                    {
                        if (!oResult.IsNoDataFound)
                        {
                            oResult = FillLinkedLocation(ApplicationSiteOption.Property, nKEY);

                            if (oResult.IsSuccess)
                                oResult = LoadSitesGrids();
                        }
                    }
                }

            }
            return oResult;
        }
        #endregion

        #region Dropdowns
        /// <summary>
        /// Applies the site kind chosen in ddbSiteType. Linked entries are always cleared first.
        /// For address, parcel or property, the asset child controls are removed and the other
        /// kinds, floor and room are cleared, with the four linear measures set to 0. The chosen
        /// kind's own key is kept. Every non-address choice also clears the address child applet.
        /// </summary>
        public void OnSelectSiteRule()
        {
            String ddbSiteRelationship = (String)GetControlValue("ddbSiteType");
            IProjectApplication oPA = (IProjectApplication) CompList.GetByID(m_APPROJ);

            if (oPA != null)
            {
                // Linked entries belong to the old primary site. Clearing them before the kind
                // changes keeps them from mixing with the new site's entries.
                ClearLinkedLocation();

                if (ddbSiteRelationship == "address")
                {
                    ClearChildAsset();
                    PrimarySite = "address";
                    oPA.Parcel.Clear();
                    oPA.Property.Clear();
                    oPA.Asset.Clear();
                    oPA.BuildingFloor.Clear();
                    oPA.BuildingRoom.Clear();
                    oPA.LinearFromFeet = 0;
                    oPA.LinearFromMeters = 0;
                    oPA.LinearToFeet = 0;
                    oPA.LinearToMeters = 0;
                }
                else
                {
                    // This runs for every non-address value, including "asset" and any
                    // unrecognised value. An unrecognised value changes nothing else before
                    // SwapInfoControl.
                    ClearChildAddress();
                    if (ddbSiteRelationship == "parcel")
                    {
                        ClearChildAsset();
                        PrimarySite = "parcel";
                        oPA.Address.Clear();
                        oPA.Property.Clear();
                        oPA.Asset.Clear();
                        oPA.BuildingFloor.Clear();
                        oPA.BuildingRoom.Clear();
                        oPA.LinearFromFeet = 0;
                        oPA.LinearFromMeters = 0;
                        oPA.LinearToFeet = 0;
                        oPA.LinearToMeters = 0;
                    }
                    else if (ddbSiteRelationship == "property")
                    {
                        ClearChildAsset();
                        PrimarySite = "property";
                        oPA.Parcel.Clear();
                        oPA.Address.Clear();
                        oPA.Asset.Clear();
                        oPA.BuildingFloor.Clear();
                        oPA.BuildingRoom.Clear();
                        oPA.LinearFromFeet = 0;
                        oPA.LinearFromMeters = 0;
                        oPA.LinearToFeet = 0;
                        oPA.LinearToMeters = 0;
                    }
                    else if(ddbSiteRelationship == "asset")
                    {
                        // The other three kinds are cleared, but the asset, floor, room and linear
                        // measures are kept, so a previously chosen asset survives the switch.
                        PrimarySite = "asset";
                        oPA.Parcel.Clear();
                        oPA.Address.Clear();
                        oPA.Property.Clear();
                        //Will only be hit in constraint cases.
                        //Non constraint the address type should never be visible
                        if(DisableAssetControl)
                        {
                            // The snapshot taken in InitialLoad is copied back, restoring the
                            // application's original asset with its floor, room and linear range.
                            // The linked entries and grids are then rebuilt from it.
                            oPA.Asset.AssetKey = OriginalAsset.Asset.AssetKey;
                            oPA.LinearFromFeet = OriginalAsset.LinearFromFeet;
                            oPA.LinearFromMeters = OriginalAsset.LinearFromMeters;
                            oPA.LinearToFeet = OriginalAsset.LinearToFeet;
                            oPA.LinearToMeters = OriginalAsset.LinearToMeters;
                            oPA.BuildingFloor.FloorDetailKey = OriginalAsset.BuildingFloor.FloorDetailKey;
                            oPA.BuildingRoom.RoomDetailKey = OriginalAsset.BuildingRoom.RoomDetailKey;
                            FillLinkedLocation();
                            LoadSitesGrids();
                        }
                    }
                }
                // The info view and the dropdown are resynchronised with the new PrimarySite.
                SwapInfoControl();
            }
            else
            {
                OpenMessageBox("Unable to get BuildingApplication from the CompList.");
            }
        }
#endregion

        #region Temp Methods to clean up
        /// <summary>
        /// Calls ClearAddress on the address child applet with a false argument. If there is no
        /// such child, nothing happens and the result is Success.
        /// </summary>
        private Result ClearChildAddress()
        {
            Result oResult = Result.Success;
            VisualDelegate oChild = FindChild("Welririx.Property.AddressFullApplet");

            if (oChild != null)
            {
                oResult = CallChildApplet(oChild, "ClearAddress", false);
            }

            return oResult;
        }

        /// <summary>
        /// Removes every child applet whose AppletID contains the asset control name. The IDs are
        /// collected first, so ChildDelegates is not changed while it is being walked.
        /// </summary>
        private void ClearChildAsset()
        {
            ArrayList oList = new ArrayList();
            foreach(VisualDelegate oChild in ChildDelegates)
            {
                if(oChild.AppletID.Contains("Welririx.AssetManagement.AssetControl"))
                {
                    oList.Add(oChild.AppletID);
                }
            }

            // Each collected AppletID is passed to RemoveChild as the moniker string.
            foreach(object oMoniker in oList)
            {
                RemoveChild(oMoniker as String);
            }
        }
        #endregion

        #region SwapInfoControl
        /// <summary>
        /// Loads the info user control that matches PrimarySite into ctlInfo. A null or
        /// unrecognised value leaves ctlInfo as it is, but PrimarySite is still written into
        /// ddbSiteType.
        /// </summary>
        private Result SwapInfoControl()
        {
            Result oResult = Result.Success;

            //Load appropriate Location record info on the left side
            if (PrimarySite == "property")
            {
                oResult = this.SwapView("ctlInfo", PagePath +"/ProjectInfoProperty.ascx");
            }
            else if (PrimarySite == "address")
            {
                oResult = this.SwapView("ctlInfo", PagePath +"/ProjectInfoAddress.ascx");
            }
            else if (PrimarySite == "parcel")
            {
                oResult = this.SwapView("ctlInfo", PagePath +"/ProjectInfoParcel.ascx");
            }
            else if (PrimarySite == "asset")
            {
                // The asset view path is built with Utilities.UrlCombine and has no "Proj" prefix,
                // unlike the other three views.
                oResult = this.SwapView("ctlInfo", Utilities.UrlCombine(PagePath, "InfoAsset.ascx"));
            }
            else if (PrimarySite == "blank")
            {
                oResult += this.SwapView("ctlInfo", PagePath +"/ProjDetailBlankPage.ascx");
            }

            // Writing the value back keeps the dropdown consistent with PrimarySite even after
            // InitialLoad or a constraint changed it.
            SetControlValue("ddbSiteType", PrimarySite);

            return oResult;
        }
        #endregion

        #region Associated Properties
        public Result Continue()
        {
            Result oResult = Result.Success;

            oResult += OnAssocPropAdd();

            return oResult;
        }

        /// <summary>
        /// The NoDataFound start value is always overwritten. The result is that of LoadSitesGrids,
        /// which refreshes the linked-site grid as well as the associated grid.
        /// </summary>
        public Result RefreshAssocPropGrid()
        {
            Result oResult = Result.NoDataFound;

            oResult = LoadSitesGrids();

            return oResult;
        }

        /// <summary>
        /// Removes from the in-memory collection every key the associated grid lists as deleted.
        /// The stored rows are deleted only when ProcessSiteUpdate later compares the list on save.
        /// </summary>
        public Result OnAssocPropDelete()
        {
            Result oResult = Result.Success;

            IProjectApplication oPA = (IProjectApplication) CompList.GetByID(m_APPROJ);
            if (oPA != null)
            {
                GridState aGRID = (GridState) GetControlValueContaining("grAssocProp");
                if (aGRID != null)
                {
                    // Each entry in DeletedKeys is unboxed as an int by the foreach. A key of
                    // another type throws.
                    foreach (int deletedKeys in aGRID.DeletedKeys)
                        oPA.AssociatedProperties.RemoveByKey(deletedKeys);
                }
                else
                {
                    this.OpenMessageBox("Could not get GridState.");
                }
            }
            else
            {
                this.OpenMessageBox("Could not get Project Application from CompList.");
            }

            RefreshAssocPropGrid();

            return oResult;
        }

        /// <summary>
        /// Returns true only when the application reports no existing duplicate of the candidate
        /// and the candidate does not equal the primary site. Each failure shows its own localized
        /// message. For example, adding address 42 while the primary address is 42 shows the
        /// "AssocAsPrimary" text and returns false.
        /// </summary>
        private bool ValidateAssociatedSite(IAssociatedProperty oProp)
        {
            Result oResult = Result.Success;
            bool bIsValid = false;

            String errDupAsOC = "AssocLinked";
            String errDupAsPR = "AssocAsPrimary";

            IProjectApplication oPA = (IProjectApplication)CompList.GetByID(m_APPROJ);
            if (oPA != null)
            {
                // isAssocPropADuplicate must return NoDataFound for the candidate to pass. Any
                // other result, including an error, is treated as a duplicate.
                if (oPA.isAssocPropADuplicate(oProp).IsNoDataFound)
                {
                    bool test2 = false;
                    switch (oProp.Type)
                    {
                        case ApplicationSiteOption.Address:
                            if (oPA.Address.AddressKey == oProp.Address.AddressKey)
                                test2 = true;
                            break;
                        case ApplicationSiteOption.Parcel:
                            if (oPA.Parcel.ParcelKey == oProp.Parcel.ParcelKey)
                                test2 = true;
                            break;
                        case ApplicationSiteOption.Property:
                            if (oPA.Property.PropertyKey == oProp.Property.PropertyKey)
                                test2 = true;
                            break;
                        case ApplicationSiteOption.Asset:
                            if (oPA.Asset.AssetKey == oProp.Asset.AssetKey && 
                                oPA.BuildingFloor.FloorDetailKey == oProp.BuildingFloor.FloorDetailKey && 
                                oPA.BuildingRoom.RoomDetailKey == oProp.BuildingRoom.RoomDetailKey && 
                                Math.Round(oPA.LinearFromFeet, 4) == Math.Round(oProp.LinearFromFeet, 4) && 
                                Math.Round(oPA.LinearFromMeters, 4) == Math.Round(oProp.LinearFromMeters, 4) && 
                                Math.Round(oPA.LinearToFeet, 4) == Math.Round(oProp.LinearToFeet, 4) && 
                                Math.Round(oPA.LinearToMeters, 4) == Math.Round(oProp.LinearToMeters, 4))
                                test2 = true;
                            break;
                    }

                    // Assets equal the primary only when the key, floor, room and all four linear
                    // measures, rounded to 4 decimals, match, as in the save check.
                    if (!test2)
                    {
                        bIsValid = true;
                    }
                    else
                        OpenMessageBox(LoadLocalString(errDupAsPR));
                }
                else
                    OpenMessageBox(LoadLocalString(errDupAsOC));
            }

            return bIsValid;
        }



        /// <summary>
        /// obj[0] is the key of the associated site to edit. The entry is found and copied into a
        /// new instance, and that copy goes to the select applet. The stored entry therefore stays
        /// unchanged unless OnAssocChangeClosed copies the edits back.
        /// </summary>
        public Result OnAssocPropChange(params object[] obj)
        {
            IProjectApplication oPA = (IProjectApplication) CompList.GetByID(m_APPROJ);
            Result oResult = Result.Success;

            oResult = ValidateChildApplets();

            if (oResult.IsSuccess && oPA != null)
            {
                IAssociatedProperty oAPSUAPSPR = NewComponent<IAssociatedProperty>();

                oResult = oPA.AssociatedProperties.FindByKey((object)obj[0], ref oAPSUAPSPR);

                IAssociatedProperty oSearchAAPSPR = NewComponent<IAssociatedProperty>();

                // The copy step runs even if FindByKey failed. Its result is added to the one from
                // FindByKey rather than replacing it.
                oResult += oSearchAAPSPR.CopyFrom(oAPSUAPSPR);

                oResult += CallChildApplet("Welririx.CDR.Project.ProjAssociatedPropertySelectApplet", new EventDelegate(OnAssocChangeClosed), oSearchAAPSPR);

            }
            return oResult;
        }

        /// <summary>
        /// Takes the edited copy from the select applet and validates it against the primary site
        /// and the existing entries. It then writes its fields into the stored entry with the same
        /// key.
        /// </summary>
        public Result OnAssocChangeClosed(params object[] obj)
        {
            Result oResult = Result.Success;

            // GET the new Asset

            if (obj.Length != 0)
            {
                IAssociatedProperty oSELOBJECT = (IAssociatedProperty) obj[0];

                if (oSELOBJECT != null)
                {

                    IProjectApplication oPA = (IProjectApplication) CompList.GetByID(m_APPROJ);

                    if (oPA != null)
                    {
                        if (ValidateAssociatedSite(oSELOBJECT))
                        {
                            IAssociatedProperty oAPSUAPSPR = NewComponent<IAssociatedProperty>();
                            oResult = oPA.AssociatedProperties.FindByKey(oSELOBJECT.AssociatedPropertyKey, ref oAPSUAPSPR);

                            // Fields are copied one by one, so the entry keeps its key and its
                            // isLinkedLocation flag. The site keys are set on the entry's existing
                            // sub-objects.
                            oAPSUAPSPR.Type = oSELOBJECT.Type;
                            oAPSUAPSPR.SiteRelationship = oSELOBJECT.SiteRelationship;
                            oAPSUAPSPR.SiteStatus = oSELOBJECT.SiteStatus;
                            oAPSUAPSPR.StartDateTime = oSELOBJECT.StartDateTime;
                            oAPSUAPSPR.EndDateTime = oSELOBJECT.EndDateTime;
                            oAPSUAPSPR.Comments = oSELOBJECT.Comments;
                            oAPSUAPSPR.Address.AddressKey = oSELOBJECT.Address.AddressKey;
                            oAPSUAPSPR.Asset.AssetKey = oSELOBJECT.Asset.AssetKey;
                            oAPSUAPSPR.Property.PropertyKey = oSELOBJECT.Property.PropertyKey;
                            oAPSUAPSPR.Parcel.ParcelKey = oSELOBJECT.Parcel.ParcelKey;

                            oAPSUAPSPR.BuildingFloor = oSELOBJECT.BuildingFloor;
                            oAPSUAPSPR.BuildingRoom = oSELOBJECT.BuildingRoom;
                            oAPSUAPSPR.LinearFromFeet = oSELOBJECT.LinearFromFeet;
                            oAPSUAPSPR.LinearToFeet = oSELOBJECT.LinearToFeet;
                            oAPSUAPSPR.LinearFromMeters = oSELOBJECT.LinearFromMeters;
                            oAPSUAPSPR.LinearToMeters = oSELOBJECT.LinearToMeters;

                            oResult += RefreshAssocPropGrid();
                        }
                    }
                }
            }
            return oResult;
        }



        /// <summary>
        /// The child applets must validate without errors or warnings before the select applet
        /// opens. The null argument starts it with no entry to edit.
        /// </summary>
        public Result OnAssocPropAdd()
        {
            Result oResult = Result.Success;


            oResult = ValidateChildApplets();

            // Unlike most checks in this class, a warning severity also blocks the popup.
            if (oResult.IsSuccess && oResult.Severity != ResultSeverity.Warning)
                oResult = CallChildApplet("Welririx.CDR.Project.ProjAssociatedPropertySelectApplet", new EventDelegate(OnAssocPopupClosed), null);

            return oResult;
        }

        /// <summary>
        /// Adds the entry returned by the select applet, or built by the map drawer, when its type
        /// has a key above 1. For example, Type Parcel with parcel key 1 is ignored even if another
        /// kind's key is set.
        /// </summary>
        public Result OnAssocPopupClosed(params object[] obj)
        {
            Result oResult = Result.Success;

            // GET the new Asset

            if (obj.Length != 0)
            {
                IAssociatedProperty oSELOBJECT = (IAssociatedProperty) obj[0];

                if (oSELOBJECT != null)
                {
                    //
                    // Validate obj properties (Make sure they are not zero)
                    //
                    if ((oSELOBJECT.Type == ApplicationSiteOption.Address && oSELOBJECT.Address.AddressKey > 1) ||
                        (oSELOBJECT.Type == ApplicationSiteOption.Asset && oSELOBJECT.Asset.AssetKey > 1) ||
                        (oSELOBJECT.Type == ApplicationSiteOption.Parcel && oSELOBJECT.Parcel.ParcelKey > 1) ||
                        (oSELOBJECT.Type == ApplicationSiteOption.Property && oSELOBJECT.Property.PropertyKey > 1))
                    {
                        //
                        // Now we can add the object to the collection
                        //
                        IProjectApplication oPA = (IProjectApplication) CompList.GetByID(m_APPROJ);

                        if (oPA != null)
                        {
                            // The next free key and a false linked flag are set before validation.
                            // User-added sites therefore count toward the associated-site
                            // requirement on save, and ClearLinkedLocation never removes them.
                            oSELOBJECT.AssociatedPropertyKey = oPA.AssociatedProperties.NextAvailableKey;
                            oSELOBJECT.isLinkedLocation = false;
                            if (ValidateAssociatedSite(oSELOBJECT))
                            {
                                oPA.AssociatedProperties.Add(oSELOBJECT);
                                oResult = RefreshAssocPropGrid();

                            }
                        }
                    }
                }
            }

            return oResult;
        }
        #endregion

        #region Parcel

        /// <summary>
        /// Opens the system search popup bound to the application's parcel ID field. Its close
        /// callback receives the grid state.
        /// </summary>
        public Result OnParcelPopup()
        {
            Result oResult = Result.Success;
            // call up the popup applet
            oResult = SystemPopupSearch ("Welririx.CDR.Project.ProjectApplication", "ProjectApplication.Parcel.ParcelID", new EventDelegate(OnParcelPopupClosed));

            return oResult;
        }

        /// <summary>
        /// The parcel key starts at 1 and takes the grid's selected key, which must be a boxed int.
        /// SystemPopupClosed runs before linked locations are rebuilt for that key. A key of 1
        /// leaves the parcel reference unchanged.
        /// </summary>
        public Result OnParcelPopupClosed(params object[] obj)
        {
            Result oResult = Result.Success;
            int nPARCELKEY = 1;
            if (obj != null)
            {
                if (obj.Length > 0)
                {
                    if (obj[0] is GridState)
                    {
                        GridState oGRID = obj[0] as GridState;
                        if (oGRID != null)
                        {
                            nPARCELKEY = (int) oGRID.SelectedKey;
                        }
                       SystemPopupClosed(obj);
                        oResult = FillLinkedLocation(ApplicationSiteOption.Parcel, nPARCELKEY);

                        if (oResult.IsSuccess)
                            oResult = LoadSitesGrids();
                    }
                }
            }

            return oResult;
        }
        /// <summary>
        /// Looks up the typed property ID. When found, the application takes that property's key,
        /// or 1 if the key is not above 1, and linked locations are rebuilt. When not found, or the
        /// lookup fails, the key becomes 1, linked entries are cleared and the grids refreshed.
        /// </summary>
        public Result OnPropertyIDChanged()
        {
            Result oResult = Result.Success;

            // GET the Geographical Reference Component for convenience
            String sPROPERTYID = (String) GetControlValueContaining("hebPropertyID");

            // Create a new Geographical Reference object
            IPropertyInformation oPropInfo = (IPropertyInformation)ServerApplication.NewComponent("Welririx.Property.PropertyInformation", null, CurrentUser);

            oPropInfo.PropertyID = sPROPERTYID;
            oResult = oPropInfo.LoadByID();
            // Populate the editboxes

            if (oResult.IsSuccess && !oResult.IsNoDataFound)
            {
                IProjectApplication oAPSUAPP = (IProjectApplication) CompList.GetByID(m_APPROJ);

                // Resetting to 1 first means a lookup key of 0 or 1 leaves no property set.
                // FillLinkedLocation also ignores such a key and rebuilds from the remaining keys.
                oAPSUAPP.Property.PropertyKey = 1;
                if (oPropInfo.PropertyKey > 1)
                {
                    oAPSUAPP.Property.PropertyKey = oPropInfo.PropertyKey;
                }

                oResult = FillLinkedLocation(ApplicationSiteOption.Property, oPropInfo.PropertyKey);

                if (oResult.IsSuccess)
                    oResult = LoadSitesGrids();
            }
            else
            {
                IProjectApplication oAPSUAPP = (IProjectApplication) CompList.GetByID(m_APPROJ);

                if (oAPSUAPP != null)
                {
                    oAPSUAPP.Property.PropertyKey = 1;
                }
                oResult = ClearLinkedLocation();

                oResult += LoadSitesGrids();
            }

            return oResult;
        }

        /// <summary>
        /// Works like OnPropertyIDChanged, but looks up the typed parcel ID and sets or resets the
        /// parcel key.
        /// </summary>
        public Result OnParcelIDChanged()
        {
            Result oResult = Result.Success;

            // GET the Geographical Reference Component for convenience
            String sParcelID = (String) GetControlValueContaining("ebParcelID");

            // Create a new Geographical Reference object
            IParcel oParcel = (IParcel)ServerApplication.NewComponent("Welririx.Property.Parcel", null, CurrentUser);

            oParcel.ParcelID = sParcelID;
            oResult = oParcel.LoadByID();
            // Populate the editboxes

            if (oResult.IsSuccess && !oResult.IsNoDataFound)
            {
                IProjectApplication oAPSUAPP = (IProjectApplication) CompList.GetByID(m_APPROJ);

                oAPSUAPP.Parcel.ParcelKey = 1;
                if (oParcel.ParcelKey > 1)
                {
                    oAPSUAPP.Parcel.ParcelKey = oParcel.ParcelKey;
                }

                oResult = FillLinkedLocation(ApplicationSiteOption.Parcel, oParcel.ParcelKey);
                if (oResult.IsSuccess)
                    oResult = LoadSitesGrids();
            }
            else
            {
                IProjectApplication oAPSUAPP = (IProjectApplication) CompList.GetByID(m_APPROJ);

                if (oAPSUAPP != null)
                {
                    oAPSUAPP.Parcel.ParcelKey = 1;
                }
                oResult = ClearLinkedLocation();

                oResult += LoadSitesGrids();
            }

            return oResult;
        }

        /// <summary>
        /// Rebuilds linked locations after an asset change only while the primary kind is "asset"
        /// and the child applets validate without errors or warnings. FillLinkedLocation() reaches
        /// the asset only because OnSelectSiteRule cleared the address, property and parcel keys.
        /// </summary>
        public Result OnAssetIDChanged()
        {
            Result oResult = Result.Success;
            oResult = ValidateChildApplets();
            if (oResult.IsSuccess && oResult.Severity != ResultSeverity.Warning && PrimarySite == "asset")
            {
                //Need to load linked location to display asset site on list
                oResult = FillLinkedLocation();
                //fill location
                if(oResult.IsSuccess)
                    oResult = LoadSitesGrids();
            }
            return oResult; 
        }

        /// <summary>
        /// The selected key is converted with Converter.CastToInt and passed on. FillLinkedLocation
        /// ignores it unless it is above 1.
        /// </summary>
        public Result OnAssetPopupClosed(params object[] val)
        {
            Result oResult = Result.Success;
            if (val.Length > 0 && (val[0] is GridState))
            {
                oResult = FillLinkedLocation(ApplicationSiteOption.Asset, Converter.CastToInt(((GridState)val[0]).SelectedKey));
                if (oResult.IsSuccess)
                    oResult = LoadSitesGrids();
            }
            return oResult;
        }

        /// <summary>
        /// The key comes from the address popup. It goes through FillLinkedLocation, so keys of 1
        /// or less leave the address unchanged.
        /// </summary>
        public Result OnAddressPopupClosed(int key)
        {
            Result oResult = Result.Success;
            oResult = FillLinkedLocation(ApplicationSiteOption.Address, key);
            if (oResult.IsSuccess)
                oResult = LoadSitesGrids();
            return oResult;
        }
        #endregion
        #region Associated Site and Linked Location View Menu
        /// <summary>
        /// obj[0] must be a boxed int associated site key. The first entry with that key opens the
        /// viewer for its kind, and the search stops there.
        /// </summary>
        public Result OnLocationInfoViewer(params object[] obj)
        {
            Result oResult = Result.Success;

            if (obj != null && obj.Length >= 1)
            {
                int nAssocPropKey = (int) obj[0];

                IProjectApplication oPA = (IProjectApplication) CompList.GetByID(m_APPROJ);
                if (oPA != null)
                {
                    foreach (IAssociatedProperty oProp in oPA.AssociatedProperties)
                    {
                        if (oProp.AssociatedPropertyKey == nAssocPropKey)
                        {
                            switch (oProp.Type)
                            {
                                case ApplicationSiteOption.Address:
                                    oResult = CallChildApplet("Welririx.Property.AddressViewerApplet", null, (object)oProp.Address.AddressKey, true);
                                    break;
                                case ApplicationSiteOption.Parcel:
                                    oResult = CallChildApplet("Welririx.Property.ParcelViewerApplet", null, (object)oProp.Parcel.ParcelKey, true);
                                    break;
                                case ApplicationSiteOption.Property:
                                    oResult = CallChildApplet("Welririx.Property.PropertyViewerApplet", null, (object)oProp.Property.PropertyKey, true);
                                    break;
                                case ApplicationSiteOption.Asset:
                                    // An asset opens the roadway viewer when either linear feet
                                    // value is above 0, and the general asset viewer otherwise.
                                    // For example, from 0 and to 150 opens the roadway viewer with
                                    // both values.
                                    if(oProp.LinearFromFeet <= 0 && oProp.LinearToFeet <= 0)
                                        oResult = CallChildApplet("Welririx.AssetManagement.AssetInfoViewerApplet", null, (object)oProp.Asset.AssetKey, true);
                                    else
                                        oResult = CallChildApplet("Welririx.AssetManagement.Roadway.RoadwayInfoViewerApplet", null, oProp.Asset.AssetKey, (Object)oProp.LinearFromFeet, (Object)oProp.LinearToFeet, true, true);
                                    break;
                            }
                            break;
                        }
                    }
                    
                }
            }


            return oResult;
        }
        #endregion

        #region Access Control
        /// <summary>
        /// Applies access rights to the associated grid and the map drawer button. The rights
        /// depend on the application type and its status code. No grid means the grid settings are
        /// skipped, and the map button is still set.
        /// </summary>
        protected Result SetAccess()
        {
            Result oResult = Result.Success;
            IProjectApplication oAPSUAPP;

            oAPSUAPP = (IProjectApplication) CompList.GetByID(m_APPROJ);

            if (oAPSUAPP != null)
            {
                string oAPPTYPE = oAPSUAPP.ApplicationType.ApplicationType;

                // Get a reference to the form control for convenience
                Grid xGrid;
                xGrid = (Grid)FindControl(GetDecoratedName("grAssocProp"));

                if (xGrid != null)
                {
                    // Each of the four grid rights is asked with two paths: one under the
                    // application's type name and one ending in its status code.
                    xGrid.CanAdd = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + oAPPTYPE 
                        + "/Application/View Application/Action Menu/Change Sites/Associated Sites/Add",
                        "CDR/Project/Status Codes/Application/View Application/Action Menu/Change Sites/Associated Sites/Add/Status/" 
                        + oAPSUAPP.ProjectApplicationStatus.Code);

                    xGrid.CanDelete = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + oAPPTYPE 
                        + "/Application/View Application/Action Menu/Change Sites/Associated Sites/Delete",
                        "CDR/Project/Status Codes/Application/View Application/Action Menu/Change Sites/Associated Sites/Delete/Status/" 
                        + oAPSUAPP.ProjectApplicationStatus.Code);

                    xGrid.CanEdit = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + oAPPTYPE 
                        + "/Application/View Application/Action Menu/Change Sites/Associated Sites/Update",
                        "CDR/Project/Status Codes/Application/View Application/Action Menu/Change Sites/Associated Sites/Update/Status/" 
                        + oAPSUAPP.ProjectApplicationStatus.Code);

                    xGrid.Visible = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + oAPPTYPE 
                        + "/Application/View Application/Action Menu/Change Sites/Associated Sites/View",
                        "CDR/Project/Status Codes/Application/View Application/Action Menu/Change Sites/Associated Sites/View/Status/" 
                        + oAPSUAPP.ProjectApplicationStatus.Code);
                }

                bool bAccess;
                // The map drawer button is enabled only when both checks pass: the type path
                // allows View Map, and the status path allows viewing it for the current status
                // code.
                if (CurrentUser.HasAccess(new String[]{"CDR", "Project", "Application Types",
                    oAPSUAPP.ApplicationType.ApplicationType, "Application", "View Application",
                    "Action Menu", "Change Sites", "View Map"}))
                {
                    bAccess = CurrentUser.HasAccess(new String[] { "CDR", "Project", "Status Codes", 
                        "Application", "View Application", "Action Menu", "Change Sites", "View Map", "View", "Status", 
                        oAPSUAPP.ProjectApplicationStatus.Code});
                }
                else
                    bAccess = false;

                oResult += this.Page.AddCommand(new CmdSetInternalButtonDisabled ("btnMapDrawer", !bAccess));
            }
            return oResult;
        }

        #endregion
        #region Initial Load with Constraints
        /// <summary>
        /// Loads the PrimarySite constraint for the current process state and applies it, then does
        /// the same for the AssociatedSites constraint. Each setting becomes a state flag or a
        /// control change. Optional and Hidden only reset the required flag. If no constraint is
        /// found, or the controls are missing, nothing changes.
        /// </summary>
        private Result InitialLoadCheckConstraints()
        {
            Result oResult = Result.Success;

            IProjectApplication oAPSUAPP = (IProjectApplication) CompList.GetByID(m_APPROJ);

            //Check constraints
            if (oAPSUAPP != null)
            {
                if (oAPSUAPP.ProcessState.ProcessStateKey > 1)
                {
                    IConstraint oConst = (IConstraint)ServerApplication.NewComponent("Welririx.CDR.Project.Constraint", null, CurrentUser);
                    if (oConst != null)
                    {
                        DBOperativeCollection oOPC = new DBOperativeCollection();
                        
                        oOPC.Add(new IDOperativeByCommonID ("CDR.Project", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.PrimarySite));
                        oOPC.Add(new IDOperativeByCommonID ("CDR.Project", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, oAPSUAPP.ProcessState.ProcessStateKey));
                        
                        oResult = oConst.Load(oOPC);

                        if (oResult.IsSuccess)
                        {
                            if (!oResult.IsNoDataFound)
                            {
                                // A "No" setting hides the dropdown and the linked-site grid and
                                // sets PrimarySite to "blank". SwapInfoControl, called after this
                                // in InitialLoad, then loads the blank info page.
                                if (oConst.Setting != CDRConstraintsEnum.Optional && oConst.Setting != CDRConstraintsEnum.Hidden)
                                {
                                    var oGridLinkSite = (Grid)FindControl("grLinkSite");
                                    var oddbSiteType = (DropDownBox)FindControl(GetDecoratedName("ddbSiteType"));

                                    if (oGridLinkSite != null && oddbSiteType != null)
                                    {
                                        switch (oConst.Setting)
                                        {
                                            case CDRConstraintsEnum.Required:
                                                PrimarySiteRequired = true;
                                                oddbSiteType.Required = true;
                                                break;
                                            case CDRConstraintsEnum.DisplayOnly:
                                                PrimarySiteDisplayOnly = true;
                                                oddbSiteType.Enabled = false;
                                                break;
                                            case CDRConstraintsEnum.No:
                                                oddbSiteType.IsVisible = false;
                                                // Only the flag is changed here. The site keys
                                                // already on the application are left as they are.
                                                PrimarySite = "blank";
                                                oGridLinkSite.Visible = false;
                                                break;
                                        }
                                    }
                                }
                                else
                                    PrimarySiteRequired = false;
                            }
                        }

                        // The filter collection is rebuilt and the component cleared before the
                        // second load. The associated-sites query then carries only its own two
                        // filters.
                        oOPC = new DBOperativeCollection();
                        oResult += oConst.Clear();
                        
                        oOPC.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.ConstraintControlType", ComparisonOperator.Equal, CDRConstraintControlEnum.AssociatedSites));
                        oOPC.Add(new IDOperativeByCommonID("CDR.Project", "Constraint.Milestone.ProcessStateKey", ComparisonOperator.Equal, oAPSUAPP.ProcessState.ProcessStateKey));
                        
                        oResult += oConst.Load(oOPC);

                        if (oResult.IsSuccess)
                        {
                            if (!oResult.IsNoDataFound)
                            {
                                if (oConst.Setting != CDRConstraintsEnum.Optional && oConst.Setting != CDRConstraintsEnum.Hidden)
                                {
                                     var oGridAssocProp = (Grid)FindControl("grAssocProp");

                                     if (oGridAssocProp != null)
                                     {
                                         switch (oConst.Setting)
                                         {
                                             case CDRConstraintsEnum.Required:
                                                 AssociatedSiteRequired = true;
                                                 break;
                                             case CDRConstraintsEnum.DisplayOnly:
                                                 oGridAssocProp.Enabled = false;
                                                 break;
                                             case CDRConstraintsEnum.No:
                                                 oGridAssocProp.Visible = false;
                                                 break;
                                         }
                                     }
                                }
                                else
                                    AssociatedSiteRequired = false;
                            }
                        }

                    }
                }
            }
            return oResult;
        }
        #endregion

        #region BillingAccount Stuff
        /// <summary>
        /// Opens the supervisor approval page as a 650 by 616 modal and pushes its name.
        /// InitialLoad can then hide the approval fields when no approval is needed.
        /// </summary>
        public void OpenChangeBillAccountApproval()
        {
            String sTitle = "Change Associated Account";
            LoadLocalString(ref sTitle, "ProjPrimaryChkBillAcctChngTitle");
            this.OpenModalWindow(PagePath+"/ProjPrimaryChkBillAcctChng.aspx", 650, 616, sTitle);
            AddCurrentPage("ProjPrimaryChkBillAcctChng.aspx");
        }

        /// <summary>
        /// Approval holds only when the page validates, an approval component exists, and the
        /// supervisor name is neither empty nor a single space. The supervisor must also load, be
        /// flagged as a supervisor, pass the password check, and hold the change billing account
        /// right. Each failure returns false, most with a localized message on the field concerned.
        /// </summary>
        private bool HasBillingAccountChangeBeenApproved()
        {
            bool retVal = true;
            Result result = Result.Success;
            ISupervisorApproval oSPAPROV = (ISupervisorApproval) CompList.GetByID(m_SUPOVR);

            if (this.ValidatePageControls())
            {
                if (oSPAPROV != null)
                {
                    // A supervisor name that fails to load falls to the same "User name is
                    // required" message as an empty name.
                    if ((oSPAPROV.Supervisor.UserName.Length > 0) && (oSPAPROV.Supervisor.UserName.CompareTo(" ") != 0))
                    {
                        result = oSPAPROV.Supervisor.Load();

                        if ((result.IsSuccess) && (!result.IsNoDataFound))
                        {
                            // CHECK that the Supervisor isSupervisor
                            if (!oSPAPROV.Supervisor.Employee.IsSupervisor)
                            {
                                String strUserError = "This user name does not belong to a supervisor";
                                LoadLocalString(ref strUserError, "BillAcctChangeApprovalInvalidSupervisor");
                                SetValidationMessage("ebSupUserName", strUserError);
                                retVal = false;
                            }
                            else
                            {
                                // CHECK the password.
                                IAccessUser oUser = (IAccessUser)ServerApplication.NewComponent("Welririx.Core.AccessControl.AccessUser", null, CurrentUser);
                                if (oUser != null)
                                {
                                    String sEnteredPassword = "";
                                    sEnteredPassword = (String)GetControlValue("ebSupPassword");
                                    oUser.UserName = oSPAPROV.Supervisor.UserName;
                                    oUser.Load();

                                    bool match = true;
                                    // match starts as true and is set through the ref argument.
                                    // The password result is only considered when ComparePassword
                                    // itself succeeds.
                                    result += oUser.ComparePassword(sEnteredPassword, ref match);

                                    if (result.IsSuccess)
                                    {
                                        if (match)
                                        {
                                            // CHECK the security for the action in the Supervisor's profile.  (Security setting may be different in new site.)
                                            if (!oUser.HaveAccRight("CDR/Project/Supervisor Approval/CDR Billing/Change Billing Account"))
                                            {
                                                // Does not have the authority to issue an override for this type of Billing Account change.
                                                String strAccessError = "This user does not have sufficient privileges to change the associated Billing Account.";
                                                LoadLocalString(ref strAccessError, "BillAcctChangeApprovalNoPermission");
                                                this.OpenMessageBox(strAccessError, CmdShowMessageBox.MessageBoxType.Ok);
                                                retVal = false;
                                            }
                                        }
                                        else
                                        {
                                            // Invalid Password
                                            String strPasswordError = "Invalid Password";
                                            LoadLocalString(ref strPasswordError, "BillAcctChangeApprovalInvalidPassword");
                                            SetValidationMessage("ebSupPassword", strPasswordError);
                                            retVal = false;
                                        }
                                    }
                                    else
                                        retVal = false;
                                }
                                else
                                    retVal = false;
                            }
                        }
                        else
                        {
                            String strUserError = "User name is required";
                            LoadLocalString(ref strUserError, "BillAcctChangeApprovalUserNameRequired");
                            SetValidationMessage("ebSupUserName", strUserError);
                            retVal = false;
                        }
                    }
                    else
                    {
                        String strUserError = "User name is required";
                        LoadLocalString(ref strUserError, "BillAcctChangeApprovalUserNameRequired");
                        SetValidationMessage("ebSupUserName", strUserError);
                        retVal = false;
                    }
                }
                else
                    retVal = false;
            }
            else
                retVal = false;

            return retVal;
        }

        /// <summary>
        /// Credentials are checked only when the transfer needs approval. Once approved, the modal
        /// closes, passing the name of OpenFinalBillingAccountChangePrompt. Without approval the
        /// dialog stays open with its validation messages.
        /// </summary>
        public void OnPrimaryCheckAndBillingAccountChangeOk()
        {
            bool approved = false;

            if (this.TransferRequiresApproval())
            {
                //Check to see if the supervisor has the correct credentials to change the Account
                approved = this.HasBillingAccountChangeBeenApproved();
            }
            else
                approved = true;

            if (approved)
                this.CloseModalView("OpenFinalBillingAccountChangePrompt");
        }

        public void OnPrimaryCheckAndBillingAccountChangeCancel()
        {
            Result result = Result.Success;
            this.CloseView(false);
        }

        /// <summary>
        /// Chooses the confirmation text for the selected transfer type. The unpaid-balance message
        /// uses the localized string's return value instead of the ref form, so it replaces the
        /// default outright. None, or any other type, shows an empty message.
        /// </summary>
        public void OpenFinalBillingAccountChangePrompt()
        {
            String strMessage = "";

            switch (this.ChangeAccountTransferType)
            {
                case BillingAccountChangeTransferType.Transfer:
                    strMessage = "You are about to change the account associated with this application. In addition, all fee transactions will be moved from the current account to the new account. This action cannot be undone. Are you sure you want to continue?";
                    LoadLocalString(ref strMessage, "BillAcctChangeWithTransferConfirmPromptMsg");
                    break;
                case BillingAccountChangeTransferType.NoTransfer:
                    strMessage = "You are about to change the account associated with this application. No fee transactions will be moved from the current account to the new account. Are you sure you want to continue?";
                    LoadLocalString(ref strMessage, "BillAcctChangeConfirmPromptMsg");
                    break;
                case BillingAccountChangeTransferType.TransferUnpaidBal:
                    strMessage = "You are about to change the account associated with this application. In addition, unpaid fee balances will be moved from the current account to the new account. This action cannot be undone. Are you sure you want to continue?";
                    strMessage = LoadLocalString("BillAcctChangeMoveUnpdBalConfirmPromptMsg");
                    break;
            }
            OpenMessageBox(strMessage, CmdShowMessageBox.MessageBoxType.Ok, new EventDelegate(OnFinalBillingAccountChangePrompt), CmdShowMessageBox.MessageBoxButton.OK);
        }

        /// <summary>
        /// Runs the site update and the billing transfer inside one application transaction,
        /// committing only if both succeed. ProcessSiteUpdate is called with false so it does not
        /// close the view. It also opens and commits its own named transaction on the associated
        /// property collection.
        /// </summary>
        public Result OnFinalBillingAccountChangePrompt(params object[] obj)
        {
            Result result = Result.Success;

            IProjectApplication oPA = (IProjectApplication)CompList.GetByID(m_APPROJ);
            ISupervisorApproval oSPAPROV = (ISupervisorApproval)CompList.GetByID(m_SUPOVR);

            // Anything other than a first value whose text is "Ok" does nothing and returns
            // Success. An empty array skips the check, and a null first value throws.
            if (obj.Length > 0 && (obj[0].ToString().Equals("Ok")))
            {
                try
                {
                    if (result.IsSuccess && (oPA != null))
                    {
                        String transaction = "ProjChangePrimarySiteAccount";
                        
                        // The transaction name must be the same for Begin and for Commit or
                        // RollBack.
                        result = oPA.BeginTransaction(transaction);

                        if (result.IsSuccess)
                        {

                            // Process site update
                            result += this.ProcessSiteUpdate(oPA, false);

                            if (result.IsSuccess)
                            {
                                // Process the billing account transfer - transfer types - 
                                //			move accounts on collection and only move records not yet applied to invoice.
                                result += oPA.ProcessBillingAccountTransfer(oSPAPROV, this.ChangeAccountTransferType);
                            }

                            if (result.IsSuccess)
                            {
                                result += oPA.CommitTransaction(transaction);
                            }
                            else
                                result += oPA.RollBackTransaction(transaction);

                            // Exit out of billing applets
                            if (result.IsSuccess)
                            {
                                // Pops the approval page, then pushes the page beneath it again,
                                // so the page below the dialog is on top when the view closes. For
                                // example, bottom to top [ProjChangeSiteProperty.aspx,
                                // ProjPrimaryChkBillAcctChng.aspx] becomes
                                // [ProjChangeSiteProperty.aspx, ProjChangeSiteProperty.aspx].
                                String sPrevPage = GetPreviousPage();
                                if (sPrevPage.Length > 0)
                                    this.AddCurrentPage(sPrevPage);//Add back previous page, so that we skip the intermediate page

                                this.CloseView(oPA.ProjectApplicationKey, null, true, true, oPA.ProjectApplicationKey, "Successfully changed sites for Application #", oPA.ApplicationNumber, "", "Welririx.CDR.Project.ProjApplicationViewerApplet", oPA.ProjectApplicationKey);
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    OpenErrorBox(exc);
                }
            }
            return result;
        }

        #endregion
        #endregion
    }
}
