/*
 * Manages the sites of a project start application, and the clear and save steps around them. Each
 * handler fetches the project application component from CompList by m_CDRProject and works on its
 * AssociatedProperties collection. Adding or changing an associated site opens a selection child
 * applet. Its close callback checks the result with ValidateAssociatedSite before changing the
 * collection and refreshing the grid. Choosing a primary site (address, parcel or asset) goes
 * through FillLinkedLocation, which sets the key, rebuilds the linked entries, refreshes owners
 * and reloads both site grids. OnSaveClick runs its checks in a fixed order and stops at the first
 * failing gate before AddApplication. Shared state lives in state values such as DATAMINERFLAG,
 * TabPageState and m_CurrentTab, and in PrimarySiteKey and LastSiteKey.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.CDR;
using Welririx.CDR.Project;
using Welririx.AssetManagement;
using Welririx.AssetManagement.Building;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Data.Collections;
using Welririx.Core.Data.Paging;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using EventDelegate = Welririx.UI.Web.Events.EventDelegate;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.GridPlus;
using Welririx.Property;
using Welririx.Landbase;
using Welririx.Resources.SearchHelp;

namespace Welririx.CDR.Project
{
	public partial class ProjectApplet : CDRStartApplicationAppletBase, ILocationBasedStartProcess
	{
        #region Associated Sites
        /// <summary>
        /// Returns true only when the project application exists, the site is not a duplicate and
        /// it does not match the application's own primary site. A duplicate or a primary match
        /// shows a localized message and returns false. A missing project application also returns
        /// false, but with no message. The add, change and save paths all rely on this to reject a
        /// site.
        /// </summary>
        private bool ValidateAssociatedSite(IAssociatedProperty oProp)
        {
            // Resource keys resolved through LoadLocalString; they are not the message text
            // itself.
            const string msgAssocLinked = "AssocLinked";
            const string msgAssocPrimary = "AssocAsPrimary";

            IProjectApplication projApp = CompList.GetByID(m_CDRProject) as IProjectApplication;
            if (projApp != null)
            {
                // A NoDataFound result from the duplicate lookup means no existing entry matched;
                // any other result takes the else branch and reports the site as already linked.
                if (projApp.isAssocPropADuplicate(oProp).IsNoDataFound)
                {
                    bool _isPrimary = false;

                    //You can't associate the primary site if you are linked to it
                    switch (oProp.Type)
                    {
                        case ApplicationSiteOption.Address:
                            if (projApp.Address.AddressKey == oProp.Address.AddressKey)
                                _isPrimary = true;
                            break;
                        case ApplicationSiteOption.Parcel:
                            if (projApp.Parcel.ParcelKey == oProp.Parcel.ParcelKey)
                                _isPrimary = true;
                            break;
                        case ApplicationSiteOption.TaxLot:
                            if (projApp.Property.PropertyKey == oProp.Property.PropertyKey)
                                _isPrimary = true;
                            break;
                        // An asset matches only when asset, floor, room and all four linear
                        // measures agree. The measures are compared after rounding to four
                        // decimals, so 12.34561 and 12.34564 both become 12.3456 and count as
                        // equal. Any one differing field makes it a separate site.
                        case ApplicationSiteOption.Asset:
                            if (projApp.Asset.AssetKey == oProp.Asset.AssetKey &&
                                projApp.BuildingFloor.FloorDetailKey == oProp.BuildingFloor.FloorDetailKey &&
                                projApp.BuildingRoom.RoomDetailKey == oProp.BuildingRoom.RoomDetailKey &&
                                Math.Round(projApp.LinearFromFeet, 4) == Math.Round(oProp.LinearFromFeet, 4) &&
                                Math.Round(projApp.LinearFromMeters, 4) == Math.Round(oProp.LinearFromMeters, 4) &&
                                Math.Round(projApp.LinearToFeet, 4) == Math.Round(oProp.LinearToFeet, 4) &&
                                Math.Round(projApp.LinearToMeters, 4) == Math.Round(oProp.LinearToMeters, 4))
                                _isPrimary = true;
                            break;
                    }

                    // A primary match shows its message and falls through to the final return
                    // false.
                    if (_isPrimary)
                        OpenMessageBox(LoadLocalString(msgAssocPrimary));
                    else
                        return true;

                }
                else
                {
                    OpenMessageBox(LoadLocalString(msgAssocLinked));
                }
            }
            return false;
        }

	    /// <summary>
	    /// obj[0] is the key of the associated site row being edited. ValidationType and Param are
	    /// recorded on the applet before ValidateChildApplets runs. The popup opens only if that
	    /// check gives no Error severity.
	    /// </summary>
	    public Result OnAssocPropChange(params object[] obj)
        {
            IProjectApplication projApp = CompList.GetByID(m_CDRProject) as IProjectApplication;
            Result res = Result.Success;

            ValidationType = "ChangeAssocProp";
            Param = obj;

            // Make sure nothing new has been entered on the sub-applets
            res = ValidateChildApplets();

            if (res.IsSuccess && res.Severity != ResultSeverity.Error && projApp != null)
            {
                IAssociatedProperty selectedProp = NewComponent<IAssociatedProperty>();
                res = projApp.AssociatedProperties.FindByKey(obj[0], ref selectedProp);

                // The popup gets a separate component filled by CopyFrom, not the collection entry
                // itself. The stored entry therefore stays unchanged until OnAssocChangeClosed
                // replaces it.
                IAssociatedProperty not = NewComponent<IAssociatedProperty>();
                res += not.CopyFrom(selectedProp);

                res += CallChildApplet("Welririx.CDR.Project.ProjAssociatedPropertySelectApplet", new EventDelegate(OnAssocChangeClosed), not);
            }

            return res;
        }

        /// <summary>
        /// Close callback of the change popup. obj[0] is the edited site, and anything that is not
        /// an IAssociatedProperty is ignored.
        /// </summary>
        public Result OnAssocChangeClosed(params object[] obj)
        {
            Result res = Result.Success;

            if (obj.Length > 0)
            {
                IAssociatedProperty prop = obj[0] as IAssociatedProperty;

                if (prop != null)
                {
                    IProjectApplication projApp = CompList.GetByID(m_CDRProject) as IProjectApplication;
                    // The edited site must pass the same duplicate and primary checks as a new one
                    // before it replaces the stored entry.
                    if (projApp != null && ValidateAssociatedSite(prop))
                    {
                        IAssociatedProperty selectedProp = NewComponent<IAssociatedProperty>();
                        // Removing by key and then adding the edited site keeps one entry per
                        // AssociatedPropertyKey. The edited site keeps the key it was opened with.
                        res = projApp.AssociatedProperties.RemoveByKey(prop.AssociatedPropertyKey);
                        res += projApp.AssociatedProperties.Add(prop);
                        res += RefreshAssocPropGrid();
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// Starts adding an associated site. The selection popup opens with a null parameter, so it
        /// starts empty rather than from an existing entry.
        /// </summary>
        public Result OnAssocPropAdd()
        {
            Result res = Result.Success;

            ValidationType = "AddAssocProp";

            res = ValidateChildApplets();
            if (res.IsSuccess && res.Severity != ResultSeverity.Error)
            {
                res = CallChildApplet("Welririx.CDR.Project.ProjAssociatedPropertySelectApplet", new EventDelegate(OnAssocPopupClosed), null);
            }

            return res;
        }

        /// <summary>
        /// Close callback of the add popup. A site is accepted only when the key for its own type
        /// is above 1. A key of 1 or less is treated as nothing selected, the same threshold this
        /// file uses for every site key.
        /// </summary>
        public Result OnAssocPopupClosed(params object[] obj)
        {
            Result res = Result.Success;

            if (obj.Length > 0)
            {
                IAssociatedProperty prop = obj[0] as IAssociatedProperty;

                if (prop != null)
                {
                    if ((prop.Type == ApplicationSiteOption.Address && prop.Address.AddressKey > 1) ||
                        (prop.Type == ApplicationSiteOption.Asset && prop.Asset.AssetKey > 1) ||
                        (prop.Type == ApplicationSiteOption.Parcel && prop.Parcel.ParcelKey > 1) ||
                        (prop.Type == ApplicationSiteOption.TaxLot && prop.Property.PropertyKey > 1))
                    {
                        IProjectApplication projApp = CompList.GetByID(m_CDRProject) as IProjectApplication;

                        if (projApp != null)
                        {
                            // A new entry takes the collection's next free key. It is marked as
                            // not linked, so ClearLinkedLocation, which removes only linked
                            // entries, keeps it when linked sites are rebuilt.
                            prop.AssociatedPropertyKey = projApp.AssociatedProperties.NextAvailableKey;
                            prop.isLinkedLocation = false;
                            if (ValidateAssociatedSite(prop))
                            {
                                // The result of Add is not kept; res reflects only the grid
                                // refresh.
                                projApp.AssociatedProperties.Add(prop);
                                res = RefreshAssocPropGrid();
                            }
                        }
                    }
                }
            }
            return res;
        }
        #endregion

        public void OnAPStatusClose()
        {
            OnHomeClick();
        }

        /// <summary>
        /// Empties the whole component list and the page navigation state before going home, so
        /// nothing from this application carries into the next visit.
        /// </summary>
        public void OnHomeClick()
        {
            if (CompList != null)
            {
                CompList.Clear();
            }
            SaveStateValue(m_PAGENAV, null);
			ReturnToHomePage();
		}

        /// <summary>
        /// Acts only when the stored current tab is the details tab. It falls back to the initial
        /// tab when the application type is empty, or when the type is set but has no start
        /// details. A set type with start details stays on the details tab. It always returns
        /// Success.
        /// </summary>
        private Result SetActiveTab(IProjectApplication oApp)
        {
            Result res = Result.Success;
            string active = (string)GetStateValue(m_CurrentTab);

            switch (active)
            {
                case "tpgApplDetails":
                    if (oApp.ApplicationType.ApplicationType.Length > 0)
                    {
                        if (!HasStartDetails(oApp))
                        {
                            base.SetInitialTab(oApp);
                        }
                    }
                    else
                    {
                        base.SetInitialTab(oApp);
                    }
                    break;
            }
            return res;
        }

        /// <summary>
        /// Resets the page to a blank new application without leaving it. Any exception is shown in
        /// an error box and the result is forced back to Success, so callers never see a failure
        /// from here.
        /// </summary>
        public Result OnClearClick()
        {
            Result res = Result.Success;
            IsDetailTabClicked = false;
            try
            {
                IProjectApplication projApp = CompList.GetByID(m_CDRProject) as IProjectApplication;
                IApplicant applicant = CompList.GetByID(m_COMPID_PRIMARYAPPLICANT) as IApplicant;
                IApplicationDetailCollection details = GetStateValue("DetailCollection") as IApplicationDetailCollection;
                IPlanCopyCollection planCopies = CompList.GetByID(m_COMPID_PLANCOPIES) as IPlanCopyCollection;
                SetControlValue(GetDecoratedName("APTypeEditBox"), "");
                SetControlValue(GetDecoratedName("ebPlanNumber"), "");

                //Clear all components - as collections are created on a new application only
                res = projApp.Clear();
                // The application key goes back to 1, the value this file treats as unset for
                // other keys.
                projApp.ProjectApplicationKey = 1;
                res += projApp.ClearAgencyChildren();
                res += applicant.Clear();
                applicant.ApplicantType = ProjectApplicantType.PrimaryApplicant;
                if (details != null)
                    res += details.Clear();
                if (planCopies != null)
                    res += planCopies.Clear();

                res += projApp.AssociatedSites.Clear();
                res += projApp.LinkedSites.Clear();
                res += projApp.Applicants.Clear();

                // A false DATAMINERFLAG lets the next save run the data miners again, once the
                // primary site is valid and start details exist.
                SaveStateValue(DATAMINERFLAG, false);
                SaveStateValue("EstimationKey", 1);
                SaveStateValue("CurrentAPType", "");
                SaveStateValue("EstimationName", "");
                SaveStateValue("ValuationCopied", false);

                TabPageState state = GetStateValue("TabPageState") as TabPageState;
                state.ResetTabPages();

                // Shows the Details tab page, then SetActiveTab may move back to the initial tab,
                // depending on the now-cleared application type.
                res += Page.AddCommand(new CmdShowTab(GetDecoratedName("tpApplInfo"), "Details", false));
                res += SetActiveTab(projApp);
                // Both keys become "<PrimarySite>_1", for example "address_1". Any later address
                // selection with a real key then differs from LastSiteKey and resets the data
                // miner flag in OnAddressPopupClosed.
                PrimarySiteKey = PrimarySite + "_1";
                LastSiteKey = PrimarySiteKey;
                SaveStateValue(DATAMINERFLAG, false);

                //Remove vistual delegates
                if ( ChildDelegates != null )
                {
	                // Matching IDs are gathered in a separate list first, so RemoveChild is not
	                // called while ChildDelegates is being enumerated.
	                ArrayList arrDels = new ArrayList();
	                foreach (VisualDelegate vd in ChildDelegates)
	                {
				        // A substring test, so any child applet ID containing the asset control
				        // name is removed.
				        if (vd.AppletID.Contains("Welririx.AssetManagement.AssetControl"))
					        arrDels.Add(vd.AppletID);
	                }
	                foreach (string value in arrDels)
	                    RemoveChild(value);
                }


                // Site tab constraints are reapplied only when that tab is the one showing.
                if ((string) GetStateValue(m_CurrentTab) == "tpgApplSites")
                {
                    ApplyConstraintOnSiteTab();
                }

                //Contact control will be loaded on load button click.
                VisualDelegate cp = FindChild("Welririx.Resources.ContactControlApplet");
                if (cp != null)
                {
                    // load primary applicant to contact control applet
                    res += CallChildApplet(cp, "LoadContact", 0);
                }

                // Applicant tab constraints are applied, with false, only when the applicant tab
                // is not the current one.
                if ((string)GetStateValue(m_CurrentTab) != "tpgApplApplicants")
                {
                    ApplyConstraintOnApplicantTab(false);
                }

                GridState gs = GetControlValContaining("gProjApplicantGrid") as GridState;
                if (gs != null)
                {
                    gs.Refresh(true);
                }

                //Clear locationbased page
                ClearStateValue("LastEnteredSite");
                // Removes the last entered site from state and all site information so the
                // location part of the page starts empty.
                res += ClearAllSiteInformation();

                // Reruns the application type change handling against the cleared application.
                APTypeChanged(projApp);


                //Always disable save on applet load
                res += Page.AddCommand(new CmdSetActionButtonAttribute("btnSave", true, "enabled", "false"));
                this.PerformToWindow = true;

            }
            catch (Exception e)
            {
                OpenErrorBox(e);
                res = Result.Success;
            }

            return res;
        }

        /// <summary>
        /// Runs the save checks in order, and each failing gate returns early without saving: page
        /// controls, the detail review check, agency custom validation, child applets, associated
        /// sites, the linked site and primary applicant fill, then the three tab constraint checks.
        /// After that it runs the data miners, adds start details, rebuilds plan copies and calls
        /// AddApplication. When page control validation fails, it returns Success.
        /// </summary>
        public Result OnSaveClick()
        {
            Result res = Result.Success;
            ValidationType = "Save";
            bool bConstraint = true;
    
            IProjectApplication projApp = CompList.GetByID(m_CDRProject) as IProjectApplication;
            //Check required fields
            if (!ValidatePageControls())
                return res;

            //Check required details in the workflows
            if (!IsDetailTabClicked)
            {
                // Skipped once the user has opened the details tab. Otherwise a detail type forces
                // a review when it is shown at start, is in an initial or blank process state, is
                // effective, has a condition formula handler above 1, and that formula returns
                // boolean true. A failed call or a non-bool result counts as false.
                bool bDetailsNotLoaded = false;
                foreach (IApplicationDetailType det in projApp.ApplicationType.ApplicationDetailTypes)
                {
                    if (det.IsShownInStartApplication)
                    {
                        if (det.AddOnProcessState.IsInitialProcessState || det.AddOnProcessState.Code.Trim() == "")
                        {
                            if (det.IsEffective && det.AddOnConditionFormula.HandlerKey > 1)
                            {
                                bool bFormula = false;
                                object vResult = null;
                                res = ServerApplication.InvokeSpecificEvent(det.AddOnConditionFormula.HandlerKey, CurrentUser.UserInfo, ref vResult, projApp);
                                if (res.IsSuccess && vResult != null && vResult.GetType() == typeof(bool))
                                {
                                    bFormula = (bool)vResult;
                                }

                                if (bFormula)
                                {
                                    bDetailsNotLoaded = true;
                                    break;
                                }
                            }
                        }
                    }
                }


                if (bDetailsNotLoaded)
                {
                    res = OpenMessageBox("Review details before saving");
                    return res;
                }

            }

            //check with all agency children
            object oResult2 = null;
            // Every agency's CustomValidate must finish with Success severity. Unlike the child
            // applet check below, a warning here also stops the save.
            res = ServerApplication.InvokeAllAgencyEvents("Welririx.CDR.Project.ProjectApplication", "CustomValidate", CurrentUser, ref oResult2, projApp);
            if (!res.IsSuccess || res.Severity != ResultSeverity.Success)
                return res;


            // Make sure nothing new has been entered on the sub-applets
            res = ValidateChildApplets();

            if (!res.IsSuccess || res.Severity == ResultSeverity.Error)
                return res;

            bool _isInvalidSite = false;
			//Check associated sites
            foreach (IAssociatedProperty prop in projApp.AssociatedProperties)
            {
                // The first invalid associated site stops the save. ValidateAssociatedSite has
                // already shown its message, and the returned result is the successful child
                // applet result.
                if (!ValidateAssociatedSite(prop))
                {
                    _isInvalidSite = true;
                    break;
                }
            }

            if (_isInvalidSite)
				return res;

            //fill the linked sites
            res = FillLinkedLocation();

            // The primary applicant is set only after the linked sites have filled successfully.
            // Either failure stops the save.
            if (res.IsSuccess) // always set primary applicant
                res = SetPrimaryApplicant();

            if (!res.IsSuccess)
                return res;

            // Flag to keep track of the validity of constraints
            Hashtable[] hashSiteErrs = { new Hashtable(), new Hashtable(), new Hashtable()};

            if (!CheckConstraintOnSiteTab(hashSiteErrs, projApp, ref res))
            {
                bConstraint = false;
            }

            if (!CheckConstraintOnApplicantTab(hashSiteErrs, projApp, ref res))
            {
                bConstraint = false;
            }


            if (!CheckConstraintOnJobDecsriptionTab(hashSiteErrs, projApp, ref res))
            {
                bConstraint = false;
            }


            // The errors applet opens only while res is still successful. After it opens, save
            // stops.
            if (!bConstraint && res.IsSuccess)
            {
                res += CallChildApplet("Welririx.CDR.Project.StartProjErrorsApplet", null, new object[]{PrimarySite, hashSiteErrs});
                return res;
            }

            //Process Datamining
            if (res.IsSuccess && !(bool)GetStateValue(DATAMINERFLAG) && IsPrimarySiteValid(projApp))
            {
                // The flag is set to true before the data miners run, so they run at most once per
                // primary site until OnClearClick or a changed address key resets it. A data miner
                // failure is shown but does not block the save.
                if (HasStartDetails(projApp))
                {
                    // save flag
                    SaveStateValue(DATAMINERFLAG, true);
                    Result DataResult = projApp.ProcessesDataMiners("Welririx.CDR.Project.ProjectApplet:BeforeWorkbench", "GIS");
                    if (!DataResult.IsSuccess)
                    {
                        OpenErrorBox(DataResult);
                        // don't stop save from happening
                        res = Result.Success;
                    }
                }
            }

            //Save details
            TabPageState state = GetStateValue("TabPageState") as TabPageState;
            if (state != null)
            {
                // Start details are added here only when the details tab has not already loaded
                // them.
                if (!state.DetailsIsLoaded) // from PageEnter
                {
                    if (res.IsSuccess && HasStartDetails(projApp))
                    {
                        res = projApp.AddStartApplicationDetails();
                        object[] objdet = {"tpgApplDetails"};
                        //Work around to bypass modification check
                        res += VisualApplet.CallEventProc(VContext, "Rule_swpDetails", null, objdet);
                    }
                }
            }

            //Save Plan Copies
            if (res.IsSuccess)
            {
                // The application's plan copies are emptied first and rebuilt from the plan copy
                // component, so repeated save attempts do not add them twice. When
                // NumberOfProjects is 0 the list stays empty.
                projApp.Application.PlanCopies.Clear(); // reset list

                if (projApp.NumberOfProjects > 0)
                {
                    IPlanCopyCollection planCopies = CompList.GetByID(m_COMPID_PLANCOPIES) as IPlanCopyCollection;
                    if (planCopies != null)
                    {
                        for (int i = 0; i < planCopies.Count; i++)
                        {
                            IPlanCopy pcItem = planCopies[i] as IPlanCopy;
                            // Each plan copy is copied into a new component, together with its
                            // CommonPlanCopy, and attached to this application before it is added.
                            IPlanCopy pc = NewComponent<IPlanCopy>();
                            res += pc.CopyFrom(pcItem);
                            res += pc.CommonPlanCopy.CopyFrom(pcItem.CommonPlanCopy);
                            pc.Application = projApp.Application;
                            res += projApp.Application.PlanCopies.Add(pc);
                        }
                    }
                }
            }

            //save master record
            if (res.IsSuccess)
            {
                // ApplicationKey is set to 0 right before every AddApplication attempt.
                projApp.Application.ApplicationKey = 0;
                res = projApp.AddApplication();
                if (res.IsSuccess)
                {
                    // A successful add registers and opens the after-save page under PagePath.
                    string strURL = "/ProjApplicationAfterSave.aspx";
                    AddCurrentPage("ProjApplicationAfterSave.aspx");
                    SetViewPage(PagePath + strURL, false);
                }

                // These specific result codes choose the message. One reports an initial milestone
                // failure together with the description. The other two show the account generation
                // setup warning and return that message box result in place of the failure.
                if (!res.IsSuccess && res.Code == 3616996L)
                {
                    OpenMessageBox("Application Create - Initial Milestone Failed: " + res.Description);
                }
                else if (!res.IsSuccess)
                {

                    //Account generation failed
                    if (res.Code == 2432972L ||
                        res.Code == 2432971L)
                    {
                        res = OpenMessageBox(Welririx.Core.ServerApplication.Strings.LoadLocalString("AcctGenNumberSetup",this), CmdShowMessageBox.MessageBoxType.Warning);
                        return res;
                    }

                }

            }

            return res;
        }

        /// <summary>
        /// Sets IsLicensed on the contact control child applet from the applicant type dropdown.
        /// The dropdown value may be the enum's name as a string or the enum itself, and both forms
        /// are compared with Licensed. With no contact control child, or a value of any other type,
        /// nothing is set.
        /// </summary>
        public Result OnSelectApplicantType()
        {
            Result res = Result.Success;
            bool licensed = false;

            VisualDelegate del = FindChild("Welririx.Resources.ContactControlApplet");
            if (del != null)
            {
                if (GetControlValue(GetDecoratedName("ddbApplicantType")) is string)
                {
                    if ((string)GetControlValue(GetDecoratedName("ddbApplicantType"))
                        == ProjectApplicantType.Licensed.ToString())
                    {
                        licensed = true;
                    }
                    SetDelegateProperty(del, "IsLicensed", licensed);
                }
                else if (GetControlValue(GetDecoratedName("ddbApplicantType")) is ProjectApplicantType)
                {
                    if ((ProjectApplicantType)GetControlValue(GetDecoratedName("ddbApplicantType"))
                        == ProjectApplicantType.Licensed)
                    {
                        licensed = true;
                    }
                    SetDelegateProperty(del, "IsLicensed", licensed);
                }
            }
            return res;
        }

        /// <summary>
        /// The PrimarySite string picks which key must be above 1. "property" checks the Property
        /// key, which the site option enum calls TaxLot. Any other PrimarySite value gives false.
        /// </summary>
        private bool IsPrimarySiteValid(IProjectApplication oApp)
        {
            bool isvalid = false;

            switch (PrimarySite)
            {
                case "address":
                    if (oApp.Address.AddressKey > 1)
                        isvalid = true;
                    break;
                case "property":
                    if (oApp.Property.PropertyKey > 1)
                        isvalid = true;
                    break;
                case "parcel":
                    if (oApp.Parcel.ParcelKey > 1)
                        isvalid = true;
                    break;
                case "asset":
                    if (oApp.Asset.AssetKey > 1)
                        isvalid = true;
                    break;
            }

            return isvalid;
        }

        #region Location Based
        /// <summary>
        /// Turns AutoPage off on the associated site collection before refreshing the grids. It
        /// always returns Success.
        /// </summary>
        public Result LoadSitesGrids()
        {
            Result res = Result.Success;

            IProjectApplication projApp = CompList.GetByID(m_CDRProject) as IProjectApplication;
            projApp.AssociatedProperties.AutoPage = false;
            object grLinked = GetControlValueContaining("grLinkSite");
            object grAssoc = GetControlValueContaining("grAssocProp");

            // Each stored grid state that exists is refreshed once either state exists.
            // Otherwise the grid controls are looked up directly and refreshed only when both are
            // found.
            if (grLinked != null || grAssoc != null)
            {
                if (grLinked != null)
                    (grLinked as GridState).Refresh(true);
                if (grAssoc != null)
                    (grAssoc as GridState).Refresh(true);
            }
            else
            {

                grLinked = this.FindControl("grLinkSite");
                grAssoc = this.FindControl("grAssocProp");

                if ( grLinked != null && grAssoc != null )
                {
	                (grLinked as Grid).State.Refresh(true);
                	(grAssoc as Grid).State.Refresh(true);
                }
             
            }

            return res;
        }


        /// <summary>
        /// Removes every entry flagged isLinkedLocation in two passes. The linked entries are first
        /// gathered into a new collection and then removed one by one from the project's
        /// collection. res holds only the result of the last removal. Both grids are reloaded even
        /// when the project application is missing.
        /// </summary>
        public Result ClearLinkedLocation()
        {
            Result res = Result.Success;
            IProjectApplication projApp = CompList.GetByID(m_CDRProject) as IProjectApplication;

            if (projApp != null)
            {
                IAssociatedPropertyCollection coll = (IAssociatedPropertyCollection)NewComponent("Welririx.CDR.Project.AssociatedPropertyCollection", CurrentUser);

                foreach (IAssociatedProperty prop in projApp.AssociatedProperties)
                    if (prop.isLinkedLocation)
                        coll.Add(prop);

                foreach (IAssociatedProperty prop in coll)
                    res = projApp.AssociatedProperties.Remove(prop);
            }

            LoadSitesGrids();
            return res;
        }

        /// <summary>
        /// Rebuilds linked sites from the first primary key above 1, checked in this order:
        /// address, tax lot, parcel, asset. For example, address key 1 and parcel key 57 takes the
        /// parcel branch. With no key set, linked entries are removed and property owners
        /// refreshed.
        /// </summary>
        public Result FillLinkedLocation()
        {
            Result res = Result.Success;
            IProjectApplication projApp = CompList.GetByID(m_CDRProject) as IProjectApplication;

            if (projApp != null)
            {
                if (projApp.Address.AddressKey > 1 )
                {
                    res = FillLinkedLocation(ApplicationSiteOption.Address, projApp.Address.AddressKey);
                    if (res.IsSuccess)
                    {
                        IApplicant app = CompList.GetById<IApplicant>(m_COMPID_PRIMARYAPPLICANT);
                        if (app != null)
                        {
                            // A contact key of 1 means no primary applicant has been chosen, so it
                            // is set from the newly linked address.
                            if (app.Contact.ContactKey == 1)
                            {
                                res = SetPrimaryApplicant();
                            }
                        }
                    }

                }
                else if (projApp.Property.PropertyKey > 1)
                {
                    res = FillLinkedLocation(ApplicationSiteOption.TaxLot, projApp.Property.PropertyKey);
                }
                else if (projApp.Parcel.ParcelKey > 1)
                {
                    res = FillLinkedLocation(ApplicationSiteOption.Parcel, projApp.Parcel.ParcelKey);
                }
                else if (projApp.Asset.AssetKey > 1)
                {
                    res = FillLinkedLocation(ApplicationSiteOption.Asset, projApp.Asset.AssetKey);
                }
                else
                {
                    res = ClearLinkedLocation();
                    if (res.IsSuccess)
                    {
                        res = RefreshPropertyOwners();
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// A key above 1 is stored on the part matching type. Otherwise the existing keys stay as
        /// they are. In both cases the linked entries are cleared and refilled through
        /// FillLinkedProperties, and owners are refreshed only while every step has succeeded.
        /// </summary>
        public Result FillLinkedLocation(ApplicationSiteOption type, int key)
        {
            Result res = Result.Success;
            IProjectApplication projApp = CompList.GetByID(m_CDRProject) as IProjectApplication;

            if (projApp != null)
            {
                if (key > 1)
                {
                    switch (type)
                    {
                        case ApplicationSiteOption.Address:
                            projApp.Address.AddressKey = key;
                            break;
                        case ApplicationSiteOption.Parcel:
                            projApp.Parcel.ParcelKey = key;
                            break;
                        case ApplicationSiteOption.TaxLot:
                            projApp.Property.PropertyKey = key;
                            break;
                        case ApplicationSiteOption.Asset:
                            projApp.Asset.AssetKey = key;
                            break;
                    }
                }

                res = ClearLinkedLocation();

                if (res.IsSuccess)
                    res = projApp.FillLinkedProperties();

                if (res.IsSuccess)
                {
                    res = RefreshPropertyOwners();
                }

                // Grids are reloaded even after a failure, and that reload's result is added to
                // res.
                res += LoadSitesGrids();
            }

            return res;
        }

        /// <summary>
        /// Runs after an asset ID change. It rebuilds linked sites only when the primary site is an
        /// asset and the child applets show no Error.
        /// </summary>
        public Result OnAssetIDChanged()
        {
            Result res = Result.Success;

            //Make sure nothing new has been entered on the sub-applets
            res = ValidateChildApplets();
            if (res.IsSuccess && res.Severity != ResultSeverity.Error)
            {
                if (PrimarySite == "asset")
                {
                    res = FillLinkedLocation();
                    if (res.IsSuccess)
                    {
                        res = LoadSitesGrids();
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// val[0] must be the asset popup's GridState. Its SelectedKey is converted with
        /// Converter.CastToInt and becomes the asset key.
        /// </summary>
        public Result OnAssetPopupClosed(params object[] val)
        {
            Result res = Result.Success;
            if (val.Length > 0 && val[0] is GridState)
            {
                res = FillLinkedLocation(ApplicationSiteOption.Asset, Converter.CastToInt(((GridState)val[0]).SelectedKey));
                if (res.IsSuccess)
                {
                    res = LoadSitesGrids();
                }
            }
            return res;
        }

        /// <summary>
        /// Marks the applicant tab as not loaded, sets the chosen address as primary and reloads
        /// the grids.
        /// </summary>
        public Result OnAddressPopupClosed(int key)
        {
            Result res = Result.Success;

            TabPageState state = GetStateValue("TabPageState") as TabPageState;
            if (state != null)
            {
                state.ApplicantIsLoaded = false;
            }

            res = FillLinkedLocation(ApplicationSiteOption.Address, key);
            if (res.IsSuccess)
            {
                res = LoadSitesGrids();
            }

            // The site key is "<PrimarySite>_<key>", set even when the fill failed. Going from
            // "address_1" to "address_42" clears DATAMINERFLAG, so the next save runs the data
            // miners again. Choosing the same key leaves the flag as it is.
            PrimarySiteKey = PrimarySite + "_" + key.ToString();
            if (PrimarySiteKey != LastSiteKey)
            {
                SaveStateValue(DATAMINERFLAG, false);
                LastSiteKey = PrimarySiteKey;
            }

            return res;
        }

        #region ParcelID
        #region Parcel Popup Section

        public Result OnParcelPopup()
        {
            Result res = Result.Success;
			// The single value true is passed to the parcel search popup as its parameter.
			object[] val = { true };
            res =
                CallChildApplet("Welririx.CDR.ParcelSearchPopupApplet", ParcelIDPopupClosed, val);
            return res;
        }

        /// <summary>
        /// The parcel key is reset to 1 first, so a popup that returns nothing or the string "null"
        /// leaves no parcel selected.
        /// </summary>
        public Result ParcelIDPopupClosed(params object[] val)
        {
            Result res = Result.Success;
            IProjectApplication projApp = CompList.GetByID(m_CDRProject) as IProjectApplication;
            projApp.Parcel.ParcelKey = 1;

            if (val != null && val.Length > 0 && val[0].ToString() != "null")
            {
                // val[0] is cast straight to GridState, and its SelectedKey is unboxed as int.
                int _key = (int)((GridState)val[0]).SelectedKey;
            
                if (_key > 1)
                {
                    projApp.Parcel.ParcelKey = _key;
                    res = projApp.Parcel.LoadByKey();
                    // The parcel key stays set once loaded. Linked sites are rebuilt and the grids
                    // reloaded only when the load found data.
                    if (res.IsSuccess && !res.IsNoDataFound)
                    {
                        res = FillLinkedLocation(ApplicationSiteOption.Parcel, _key);
                        if (res.IsSuccess)
                        {
                            res = LoadSitesGrids();
                        }
                    }
                }
            }

            return res;
        }
        
        #endregion
        #endregion ParcelID
        #endregion
	}
}
