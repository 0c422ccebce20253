/*
 * Handles the application type and applicant parts of the project start applet, working on
 * components shared through CompList: the project (m_CDRProject), the applicant being edited
 * (m_APProjAPL), the primary applicant (m_COMPID_PRIMARYAPPLICANT) and a temporary applicant copy.
 * A type picked in a popup is written into the project and checked by the page validators, and
 * APTypeChanged then rebuilds details, the SOP button, the tabs and the tab constraints. Adding or
 * changing a grid row first validates the child applets and sets the primary applicant. MakeKey
 * renumbers the applicants, and the edit child applet saves through SaveApplicantValues. Site
 * changes refill current owners and swap the primary applicant component, with LastEnteredSite
 * stopping repeat work for an unchanged site. The finish handler validates the primary applicant,
 * invokes agency events and drops applicants without a contact.
 */
using System;
using System.Collections;
using System.Drawing;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.Core.Business;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Naming.Persistence.NameResolver;

using Welririx.Property;
using Welririx.Resources;
using Converter = Welririx.Core.Converter;
using Welririx.UI.Web;
using Welririx.Security;
using Point = Welririx.UI.Web.Controls.Point;
using Label = Welririx.UI.Web.Controls.Label;
using Grid = Welririx.UI.Web.Controls.Grid;
using Welririx.CDR;
using System.Xml;
using System.Xml.XPath;
using System.Xml.Serialization;

namespace Welririx.CDR.Project
{
    /// <summary>
    /// Project Applet
    /// </summary>
    public partial class ProjectApplet : CDRStartApplicationAppletBase, ILocationBasedStartProcess
    {

        #region Methods

        #region Set Initial Tab
        /// <summary>
        /// Picks the opening tab from the template setup component and also saves the chosen page
        /// name under the m_CurrentTab state key. The ApplicationDetailsTab choice switches only
        /// when HasStartDetails returns true; otherwise neither the visible tab nor the saved state
        /// changes. SitesTab, NoTabSelect and any value not listed all open the sites page.
        /// </summary>
        private void SetInitialTab(IProjectApplication oProj)
        {
            // The cast requires the component registered under m_TEMPLATESETUP to implement
            // ITemplateSetup; any other type throws InvalidCastException here.
            ITemplateSetup objTemplateSetup = (ITemplateSetup)CompList.GetByID(m_TEMPLATESETUP);

            switch (objTemplateSetup.StartTab)
            {

                case CDRStartTab.ApplicantTab:
                    this.SetCurrentTab(this.GetDecoratedName("tpApplInfo"), "tpgApplApplicants");
                    SaveStateValue(m_CurrentTab, "tpgApplApplicants");
                    break;
                case CDRStartTab.JobDescriptionTab:
                    this.SetCurrentTab(this.GetDecoratedName("tpApplInfo"), "tpgApplJobDescription");
                    SaveStateValue(m_CurrentTab, "tpgApplJobDescription");
                    break;
                case CDRStartTab.ApplicationDetailsTab:
                    if (HasStartDetails(oProj))
                    {
                        this.SetCurrentTab(this.GetDecoratedName("tpApplInfo"), "tpgApplDetails");
                        SaveStateValue(m_CurrentTab, "tpgApplDetails");
                    }
                    break;
                case CDRStartTab.SitesTab:
                case CDRStartTab.NoTabSelect:
                default:
                    this.SetCurrentTab(this.GetDecoratedName("tpApplInfo"), "tpgApplSites");
                    SaveStateValue(m_CurrentTab, "tpgApplSites");
                    break;

            }
         }
        #endregion

        #region APTypeChanged
        /// <summary>
        /// APTypeChanged
        /// </summary>
        /// <param name="oProj"></param>
        /// <returns></returns>
        public Result APTypeChanged(IProjectApplication oProj)
        {
            Result result = Result.Success;
            // The type last handled is kept in state under "LastAPType". When it equals the
            // project's current type the method returns Success at once, so a repeated event for
            // the same type does not clear the details or reset the tabs.
            string lastApplType = GetStateValue<string>("LastAPType");
            //at initial page load we don't care if this changed
            if (lastApplType == oProj.ApplicationType.ApplicationType)
            {
                return result;
            }
            // The new type is recorded before the rest of the work. A second call with the same
            // type returns early even if this pass stops partway.
            this.SaveStateValue("LastAPType", oProj.ApplicationType.ApplicationType);

            string strKey = this.GetDecoratedName("APTypeEditBox");
            // A missing decorated name is only logged as critical, and the method still returns
            // Success without touching the page.
            if (null == strKey)
            {
                ServerApplication.LogEntry(ResultSeverity.Critical,
                    "APTypeEditBox does not exist in ControlValues collection");
                return result;
            }

            // Echoes the project's type into the edit box so the displayed text matches the
            // component.
            this.SetControlValue(this.GetDecoratedName("APTypeEditBox"), oProj.ApplicationType.ApplicationType);

            bool buildDetails = false;

            bool bActivateSOPLink = false;
            // Every accepted type change resets DATAMINERFLAG to false and starts both local flags
            // at false.
            SaveStateValue(DATAMINERFLAG, false);

            //allow the child applets to process first
            result += ValidateChildApplets();
            //reset the application details on change
            oProj.Details.Clear();
            // show/hide the details tab and required fields
            //	based on the application type's details
            if (oProj.ApplicationType.ApplicationTypeKey > 1)
            {
                // Only type keys above 1 can turn on the details tab or the SOP button. For any
                // other key, buildDetails and bActivateSOPLink stay false, so the details tab is
                // hidden and the button is disabled.
                buildDetails = this.HasStartDetails(oProj);

                string standards = oProj.ApplicationType.StandardOperatingProcedure;
                // Whitespace-only SOP text counts as none. For example, "  " trims to "" and
                // leaves the button disabled.
                if (standards != null && standards.Trim() != "")
                    bActivateSOPLink = true;
            }
            // The second argument is true when there is no SOP text, so the button is disabled
            // exactly when bActivateSOPLink is false.
            result += this.Page.AddCommand(new CmdSetInternalButtonDisabled(
                "btnStartInfo", (bActivateSOPLink == false)));

            // One argument array is reused for both rule calls: it first carries the job
            // description page name and is then overwritten with the details page name.
            object[] paramArray = { "tpgApplJobDescription" };
            result = this.VContext.CallEventProc("Rule_swpJobDescription", null, paramArray);
            if (buildDetails)
            {
                // Details were cleared above, so they are rebuilt here for the new type before the
                // details rule runs against them.
                result = oProj.AddStartApplicationDetails();
                paramArray[0] = "tpgApplDetails";
                result += this.VContext.CallEventProc("Rule_swpDetails", null, paramArray);
            }
            // The Details tab is shown only when buildDetails is true, which matches whether the
            // details were rebuilt above.
            result += this.Page.AddCommand(new CmdShowTab(this.GetDecoratedName("tpApplInfo"), "Details", buildDetails));

            //reset the current tab based on rules of what selects we have (if any)
            result += SetActiveTab(oProj);

            // -- reset the tabs as well as the title markers
            TabPageState aTabPageState = (TabPageState)GetStateValue("TabPageState");
            // The tab state may be absent from state storage, so the reset of tab pages and title
            // markers is skipped when it is null.
            if ((aTabPageState != null))
            {
                aTabPageState.ResetTabPages();
            }

            // Constraints are applied after the tabs and markers are reset so they act on the new
            // tab layout. The applicant tab gets true as its flag.
            ApplyConstraintOnJobDecsriptionTab();
            ApplyConstraintOnApplicantTab(true);
            ApplyConstraintOnSiteTab();

            return result;


        }
        #endregion

        #region APTypePopupClosed
        /// <summary>
        /// APType_Popup_Closed
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public Result APTypePopupClosed(params object[] val)
        {
            Result result = Result.Success;
            // ValidationType is set to "TypeChange" before any validation runs in this call.
            this.ValidationType = "TypeChange";
            try
            {
                // When no project component is registered, nothing is changed and Success is
                // returned.
                IProjectApplication proj = (IProjectApplication)(CompList.GetByID(m_CDRProject));

                if (proj != null)
                {
                    if (val != null)
                    {
                        if ((val.Length > 0))
                        {
                            // val[0] is cast directly. An argument that is not a GridState throws,
                            // the catch below handles it, and an error Result is returned.
                            GridState grd = (GridState)(val[0]);

                            if ((grd != null))
                            {
                                if (grd.SelectedRows.Count > 0)
                                {
                                    // Only the first selected row's ApplicationType cell is used,
                                    // even if several rows are selected.
                                    proj.ApplicationType.ApplicationType = (string)grd.SelectedRows[0].Cells["ApplicationType.ApplicationType"].Value;

                                    // When page validation fails, the edit box gets a validation
                                    // message and APTypeChanged is skipped. The project's type has
                                    // already been set from the row at this point.
                                    if (!ValidatePageControls())
                                    {
                                        result = SetSingleControlValidationMessage(this.GetDecoratedName("APTypeEditBox"));
                                        return result;
                                    }

                                    result = this.APTypeChanged(proj);

                                }
                            }
                        }
                        else
                        {
                            // An empty argument array takes the type from the edit box text
                            // instead, and APTypeChanged is not called on this path.
                            proj.ApplicationType.ApplicationType = (string)this.GetControlValue(this.GetDecoratedName("APTypeEditBox"));
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Any exception becomes an error Result with code -1 instead of propagating to the
                // caller.
                result = new Result(-1, ResultSeverity.Error, exc);
            }
            return result;
        }
        #endregion

        #region Popups

        #region Projects Applications Popup
        /// <summary>
        /// Stores the calling control's id in session under SessionPopupSource, then opens the
        /// project applications popup with true as its argument. PopupClosed is the callback that
        /// reads the id back.
        /// </summary>
        public Welririx.Core.Result ProjApplicationsPopup()
        {
            Welririx.Core.Result result = Welririx.Core.Result.Success;

            object[] eventArgs = { true };

            VContext.Session[SessionPopupSource] = VContext.SourceID;

            result = CallChildApplet(
                "Welririx.CDR.Project.ProjApplicationsPopupApplet",
                PopupClosed,
                eventArgs);

            return result;
        }
        #endregion

        #region PopupClosed
        /// <summary>
        /// Acts only when the first argument is a GridState, and otherwise returns Success with the
        /// session entry left in place. The selected key, converted to a string, goes into the
        /// control named by the session entry, and that entry is removed first.
        /// </summary>
        public Result PopupClosed(params object[] info)
        {
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                string controlName = (string)VContext.Session[SessionPopupSource];
                VContext.Session.Remove(SessionPopupSource);

                GridState state = info[0] as GridState;

                if (state != null)
                {
                    if (state.SelectedRows.Count > 0)
                    {
                        foreach (GridState.GridRow row in state.SelectedRows)
                        {
                            foreach (GridState.GridCell cell in row.Cells)
                            {
                                if (cell.Column.ID != null && cell.Column.Bind.CompareTo(m_CDRProject + ".ProjectApplicationKey") == 0)
                                {
                                    // int.Parse throws on a non-numeric cell value, and this
                                    // method has no catch. The break that follows leaves only the
                                    // inner cell loop, so each selected row is still scanned.
                                    int anumber = int.Parse(cell.Value.ToString());
                                    if (anumber > 1)
                                    {
                                        IProjectApplication proj = (IProjectApplication)(CompList.GetByID(m_CDRProject));
                                    }
                                    break;
                                }
                            }
                        }
                    }
                    // The value written comes from state.SelectedKey, not from the cell scanned
                    // above. An empty selection still writes that key.
                    return SetControlValue(controlName, Converter.CastToString(state.SelectedKey));
                }
            }
            return Result.Success;
        }
        #endregion



        #endregion

        #region Validation

        #region LoadApplicantsGrid
        /// <summary>
        /// Loads the common application type, then shows or hides the responsible account holder
        /// column of the applicant grid based on it. Both results are added into the returned
        /// Result.
        /// </summary>
        private Result LoadApplicantsGrid()
        {
            Result result = Result.Success;

            ICommonApplication commonApplication = CompList.GetById<ICommonApplication>(m_CDRProject);
            result += commonApplication.CommonApplicationType.Load();

            result += ShowHideRespAccountHolderGridColumn("gProjApplicantGrid", commonApplication.CommonApplicationType,
                PrimaryApplicantGridColumnId, RespAcctHolderGridColumnId);

            return result;
        }
        #endregion

        #region GetSelectedGridItem
        /// <summary>
        /// Searches the project's applicants one by one for the given key and copies the first
        /// match into the edit component. Keys of 1 or less, or keys with no match, leave the edit
        /// component unchanged.
        /// </summary>
        private void GetSelectedGridItem(int nSelectedKey)
        {
            if (nSelectedKey > 1)
            {
                IProjectApplication proj = (IProjectApplication)(CompList.GetByID(m_CDRProject));

                foreach (IApplicant appl in (IApplicantCollection)proj.Applicants)
                {
                    if (appl.ApplicantKey == nSelectedKey)
                    {
                        SetApplicantInfo(appl);
                        break;
                    }
                }
            }
        }
        #endregion

        #region MakeKey
        /// <summary>
        /// Renumbers every applicant in collection order starting at 2. Three applicants get keys
        /// 2, 3 and 4, so every key passes the "above 1" checks used elsewhere. Keys follow
        /// position, so they shift after a removal until this runs again.
        /// </summary>
        private void MakeKey()
        {
            IProjectApplication proj = (IProjectApplication)(CompList.GetByID(m_CDRProject));
            int key = 1;
                foreach (IApplicant curAppl in (IApplicantCollection)proj.Applicants)
                {
                    key++;
                    curAppl.ApplicantKey = key;
                }

        }
        #endregion

        #region GetApplicantInfo
        /// <summary>
        /// Copies the edit component (m_APProjAPL) into the given applicant, then copies the
        /// contact key and reloads the contact by that key. The applicant key is copied only when
        /// it is above 1, so an edit component without a key keeps the target's existing key.
        /// </summary>
        protected void GetApplicantInfo(IApplicant anAPPL)
        {
            IApplicant appl = (IApplicant)(CompList.GetByID(m_APProjAPL));
            anAPPL.CopyFrom(appl, false, false);
            anAPPL.Contact.ContactKey = appl.Contact.ContactKey;
            anAPPL.Contact.LoadByKey();

            if (appl.ApplicantKey > 1)
            {
                anAPPL.ApplicantKey = appl.ApplicantKey;
            }
        }
        #endregion

        #region SetApplicantInfo
        /// <summary>
        /// Copies in the opposite direction, from the given applicant into the edit component. The
        /// applicant key is always copied, including values of 1 or less, and the contact is
        /// reloaded from the copied key.
        /// </summary>
        protected void SetApplicantInfo(IApplicant anAPPL)
        {
            IApplicant appl = (IApplicant)(CompList.GetByID(m_APProjAPL));
            appl.CopyFrom(anAPPL, true);

            appl.Contact.ContactKey = anAPPL.Contact.ContactKey;
            appl.Contact.LoadByKey();
            appl.ApplicantKey = anAPPL.ApplicantKey;
        }
        #endregion

        #region UpdateApplicantList
        /// <summary>
        /// Replaces the applicant whose key matches by removing the old object and adding the new
        /// one. When no key matches, nothing is added.
        /// </summary>
        protected void UpdateApplicantList(IApplicant appl)
        {
            IProjectApplication proj = (IProjectApplication)CompList.GetByID(m_CDRProject);

            if (proj != null)
            {
                foreach (IApplicant old in (IApplicantCollection)proj.Applicants)
                {
                    if (old.ApplicantKey == appl.ApplicantKey)
                    {
                        // The break right after Remove and Add ends the foreach so enumeration
                        // does not continue over the changed collection.
                        proj.Applicants.Remove(old);
                        proj.Applicants.Add(appl);
                        break;
                    }
                }
            }
        }
        #endregion

        #region CheckPrimaryApplicants
        /// <summary>
        /// Returns true when the edit component is marked primary and another applicant with a
        /// different key is also primary. For example, with key 2 primary, editing key 3 as primary
        /// gives true, and editing key 2 gives false. With bCheckDuplicate, every applicant is
        /// reloaded before the comparison.
        /// </summary>
        public bool OnPrimaryApplCheck(bool bCheckDuplicate)
        {
            bool bAlreadyChecked = false;
            IProjectApplication proj = (IProjectApplication)(CompList.GetByID(m_CDRProject));
            IApplicant curAPPL = (IApplicant)(CompList.GetByID(m_APProjAPL));
            // loop for a checked primary applicant
            if (bCheckDuplicate)
            {
                if (proj != null && curAPPL != null)
                {
                    foreach (IApplicant appl in (IApplicantCollection)proj.Applicants)
                    {
                        appl.Load();
                    }
                }

                foreach (IApplicant appl in (IApplicantCollection)proj.Applicants)
                {
                    appl.Load();
                    if (curAPPL.IsPrimaryApplicant == true && appl.IsPrimaryApplicant == true && curAPPL.ApplicantKey != appl.ApplicantKey)
                    {
                        bAlreadyChecked = true;
                        break;
                    }
                }
            }
            else if (curAPPL != null && proj != null)
            {
                // Without the duplicate flag, the check runs only when the edit component is
                // primary and CheckDuplicateApplicant does not report it. A reported duplicate
                // returns false.
                if (curAPPL.IsPrimaryApplicant == true && this.CheckDuplicateApplicant(curAPPL) == false)
                {
                    foreach (IApplicant appl in (IApplicantCollection)proj.Applicants)
                    {
                        if (appl.IsPrimaryApplicant == true && appl.ApplicantKey != curAPPL.ApplicantKey)
                        {
                            bAlreadyChecked = true;
                            break;
                        }
                    }
                }
            }
            return bAlreadyChecked;
        }
        #endregion

        #region UncheckPrimary
        /// <summary>
        /// Clears the primary flag on every applicant in the project. The only case that skips it
        /// is a curAppl reported as a duplicate while bDuplicate is false.
        /// </summary>
        private void UncheckPrimaryAppl(IApplicant curAppl, bool bDuplicate)
        {
            IProjectApplication proj = (IProjectApplication)(CompList.GetByID(m_CDRProject));

            if (proj != null)
            {
                bool bDup = this.CheckDuplicateApplicant(curAppl);
                if (bDup == false || (bDup == true && bDuplicate != false))
                {
                    if (proj != null)
                    {
                        foreach (IApplicant appl in (IApplicantCollection)proj.Applicants)
                        {
                            if (appl.IsPrimaryApplicant == true)
                            {
                                appl.IsPrimaryApplicant = false;
                            }
                        }
                    }
                }
            }
        }
        #endregion

        #region AddToCollection
        /// <summary>
        /// Fills the new applicant from the edit component before the duplicate check, so the check
        /// sees the copied contact key and capacity. A duplicate shows a message box and returns
        /// false, and a null contact returns false with no message.
        /// </summary>
        private bool AddToCollection(IApplicant objNewAPL)
        {
            bool bResult = true;
            IProjectApplication oProj = (IProjectApplication)CompList.GetByID(m_CDRProject);

            if (objNewAPL.Contact != null)
            {
                GetApplicantInfo(objNewAPL);
                if (!this.CheckDuplicateApplicant(objNewAPL))
                {
                    oProj.Applicants.Add(objNewAPL);
                }
                else
                {
                    OpenMessageBox("Duplicate Item Found");
                    bResult = false;
                }
            }
            else
            {
                bResult = false;
            }

            return bResult;
        }
        #endregion

        #region CheckDuplicateApplicant
        /// <summary>
        /// Only PropOwner and OtherContact applicants can be reported as duplicates. A match needs
        /// a contact key above 1, the same contact key and the same capacity code after trimming.
        /// For example, contact 57 with code "A " matches contact 57 with code "A".
        /// </summary>
        private bool CheckDuplicateApplicant(IApplicant curAppl)
        {
            bool bDuplicate = false;

            if (curAppl != null)
            {
                IProjectApplication proj = (IProjectApplication)(CompList.GetByID(m_CDRProject));

                if (proj != null)
                {
                    foreach (IApplicant appl in (IApplicantCollection)proj.Applicants)
                    {

                        string curAPCode = curAppl.Capacity.Code.Trim();
                        string ApCode = appl.Capacity.Code.Trim();

                        // The type tested is curAppl's, so for other applicant types the loop runs
                        // to the end without a match and false is returned.
                        if (curAppl.ApplicantType == Welririx.CDR.ProjectApplicantType.PropOwner ||
                            curAppl.ApplicantType == Welririx.CDR.ProjectApplicantType.OtherContact)
                        {
                            if ((curAppl.Contact.ContactKey > 1) &&
                                (ApCode == curAPCode) && (appl.Contact.ContactKey == curAppl.Contact.ContactKey))
                            {
                                bDuplicate = true;
                                break;
                            }
                        }
                    }
                }
            }
            return bDuplicate;
        }
        #endregion

        #endregion

        #region Receiving popup events

        #region PropOwnerSwap

        #region RefreshPrimaryOwner
        /// <summary>
        /// Makes the first applicant flagged as primary the component under
        /// m_COMPID_PRIMARYAPPLICANT, loads its contact into the contact applet, and sets the type
        /// drop-down and IsLicensed from its type. When no applicant is primary, a new PropOwner
        /// applicant is registered instead, and the contact applet loads key 1. Keys are renumbered
        /// at the end. A missing project returns Success and changes nothing.
        /// </summary>
        protected Welririx.Core.Result RefreshPrimaryOwner()
        {

            Result result = Result.Success;

            IProjectApplication proj = (IProjectApplication)(CompList.GetByID(m_CDRProject));

            if (proj != null)
            {
                ((IPager)proj.Applicants).DisableAutoPage();
                bool bFound = false;

                //loop into applicants for primary applicant
                foreach (IApplicant objAppl in proj.Applicants)
                {
                    // Only the first primary applicant is used, because every path inside this
                    // block ends the loop.
                    if (objAppl.IsPrimaryApplicant)
                    {
                        if (CompList.GetByID(m_COMPID_PRIMARYAPPLICANT) != null)
                        {
                            // An existing entry is removed before Add, so the id is replaced
                            // rather than added a second time.
                            CompList.RemoveByID(m_COMPID_PRIMARYAPPLICANT);
                            CompList.Add(objAppl, m_COMPID_PRIMARYAPPLICANT);
                        }
                        else
                        {
                            CompList.Add(objAppl, m_COMPID_PRIMARYAPPLICANT);
                        }

                        bFound = true;

                        VisualDelegate child = this.FindChild("Welririx.Resources.ContactControlApplet");
                        // Without a contact applet the loop stops after the component swap, so
                        // bFound is already true and the default applicant is not created.
                        if (child == null)
                            break;

                        result = CallChildApplet(child, "LoadContact", objAppl.Contact.ContactKey);
                        switch (objAppl.ApplicantType)
                        {
                            // Licensed and OtherContact both set IsLicensed to true. Every other
                            // type is shown as "PropertyOwner" with IsLicensed false.
                            case ProjectApplicantType.Licensed:
                                this.SetControlValueContaining("ddbApplicantType", "LicensedContact");
                                this.SetDelegateProperty(child, "IsLicensed", true);
                                break;
                            case ProjectApplicantType.OtherContact:
                                this.SetControlValueContaining("ddbApplicantType", "OtherContact");
                                this.SetDelegateProperty(child, "IsLicensed", true);
                                break;
                            default:
                                this.SetControlValueContaining("ddbApplicantType", "PropertyOwner");
                                this.SetDelegateProperty(child, "IsLicensed", false);
                                break;
                        }

                        break;
                    }
                }

                if (!bFound) //reset primary
                {
                    if (CompList.GetByID(m_COMPID_PRIMARYAPPLICANT) != null)
                    {
                        CompList.RemoveByID(m_COMPID_PRIMARYAPPLICANT);
                    }

                    // The fallback primary is a new empty applicant of type PropOwner, and the
                    // contact applet is loaded with key 1 to match it.
                    IApplicant defaultAppl = (IApplicant)(NewComponent("Welririx.CDR.Project.Applicant"));
                    defaultAppl.ApplicantType = ProjectApplicantType.PropOwner;
                    CompList.Add(defaultAppl, m_COMPID_PRIMARYAPPLICANT);

                    VisualDelegate child = this.FindChild("Welririx.Resources.ContactControlApplet");
                    if (child != null)
                    {
                        result = CallChildApplet(child, "LoadContact", 1);
                    }
                }

                //reset the key
                MakeKey();

            }
            return result;
        }

        #endregion

        #region RefreshPropertyOwners
        /// <summary>
        /// Reloads the primary parcel or property according to PrimarySite, then decides whether
        /// the site differs from LastEnteredSite. If it differs, the method sets the primary
        /// applicant, refills the current owners, replaces the primary component, renumbers the
        /// keys and records the new site. An unchanged site returns with nothing else done.
        /// </summary>
        protected Welririx.Core.Result RefreshPropertyOwners()
        {
            Result result = Result.Success;

            IProjectApplication proj = (IProjectApplication)(CompList.GetByID(m_CDRProject));

            if (PrimarySite == "parcel")
            {
                proj.Parcel.LoadByID();
            }
            else if (PrimarySite == "property")
            {
                proj.Property.LoadByID();
            }

            ApplicationSiteOption optTemp = ApplicationSiteOption.None;
            int iKey = 1;
            bool diffSite = false;
            //Check if the sites are changed
            if (LastEnteredSite != null)
            {
                // The stored key is compared only with the project key of the same option. A
                // stored site with any other option leaves diffSite false, so the refresh is
                // skipped.
                if (LastEnteredSite.SiteOption == ApplicationSiteOption.Address)
                {
                    if (LastEnteredSite.Key != proj.Address.AddressKey)
                    {
                        diffSite = true;
                    }
                }
                else if (LastEnteredSite.SiteOption == ApplicationSiteOption.Parcel)
                {
                    if (LastEnteredSite.Key != proj.Parcel.ParcelKey)
                    {
                        diffSite = true;
                    }
                }

                else if (LastEnteredSite.SiteOption == ApplicationSiteOption.Property)
                {
                    if (LastEnteredSite.Key != proj.Property.PropertyKey)
                    {
                        diffSite = true;
                    }
                }
            }
            else
            {
                // With no recorded site, the site always counts as changed, so the first call
                // after LastEnteredSite is cleared refreshes the owners.
                diffSite = true;
            }

            // If the sites are changed, refresh Primary Owner and Property Owner
            if (diffSite)
            {
                if (LastEnteredSite != null)
                {
                    // Owners are filled using the previous site's option and key. Without a
                    // previous site, None and 1 are passed.
                    optTemp = LastEnteredSite.SiteOption;
                    iKey = LastEnteredSite.Key;
                }

                result += SetPrimaryApplicant();
                result += proj.FillPrimarySiteCurrentOwners(optTemp, iKey);

                SiteStruct newSite = new SiteStruct();

                ICommonApplicant applFirst = (ICommonApplicant)CompList.GetById<ICommonApplicant>(m_COMPID_PRIMARYAPPLICANT);

                if (applFirst != null)
                {
                    ICommonApplicant applOwner = null;
                    // applOwner starts as null and is filled by reference. The replacement below
                    // happens only when the call succeeds and returns an applicant.
                    result = ((ICommonApplication)proj).GetPrimaryApplicant(ref applOwner);                    

                    if (result.IsSuccess && applOwner != null)
                    {
                        // The responsible account holder flag moves from the old primary component
                        // to the new owner before the component is swapped. This keeps the user's
                        // choice across the site change.
                        applOwner.IsRespAccountHolder = applFirst.IsRespAccountHolder;

                        //make the contact applet current
                        VisualDelegate child = FindChild("Welririx.Resources.ContactControlApplet");
                        if (child != null)
                        {
                            result = CallChildApplet(child, "LoadContact", applOwner.Contact.ContactKey);
                        }

                        CompList.RemoveByID(m_COMPID_PRIMARYAPPLICANT);
                        CompList.Add(applOwner, m_COMPID_PRIMARYAPPLICANT);
                    }
                }

                //make sure we have an appl key
                MakeKey();

                // The new site takes the first of address, parcel and property whose key is above
                // 1. For example, address key 1 and parcel key 40 record Parcel/40.
                if (proj.Address.AddressKey > 1 || proj.Parcel.ParcelKey > 1 || proj.Property.PropertyKey > 1)
                {
                    if (proj.Address.AddressKey > 1)
                    {
                        newSite.SiteOption = ApplicationSiteOption.Address;
                        newSite.Key = proj.Address.AddressKey;
                    }
                    else if (proj.Parcel.ParcelKey > 1)
                    {
                        newSite.SiteOption = ApplicationSiteOption.Parcel;
                        newSite.Key = proj.Parcel.ParcelKey;
                    }
                    else if (proj.Property.PropertyKey > 1)
                    {
                        newSite.SiteOption = ApplicationSiteOption.Property;
                        newSite.Key = proj.Property.PropertyKey;
                    }
                }

                if (newSite.Key > 1)
                {
                    LastEnteredSite = newSite;
                }
                else
                {
                    // When newSite.Key is not above 1, the saved site is cleared, so the next call
                    // treats the site as changed.
                    ClearStateValue("LastEnteredSite");
                }
            }

            return result;
        }

        #endregion

        #region RemoveApplicantChildApplets(bPrimary)

        /// <summary>
        /// The parameterless form targets the contact applet bound to the edit applicant component.
        /// </summary>
        private void RemoveApplicantChildApplets()
        {
            RemoveApplicantChildApplets(false);
        }
        private void RemoveApplicantChildApplets(bool bPrimary)
        {
            // If there is a child applet based on this component, then lose it
            string idAppl = m_APProjAPL;
            if (bPrimary)
            {
                idAppl = m_COMPID_PRIMARYAPPLICANT;
            }

            VisualDelegate child = this.FindChild("Welririx.Resources.ContactControlApplet");

            // The match is by prefix of the child's Bind, so any contact applet bound under the
            // chosen component id is removed. An applet bound elsewhere stays.
            if (null != child && child.Bind.StartsWith(idAppl))
            {
                this.RemoveChild(child.AppletID);
            }
        }
        #endregion

        #endregion

        #region PropResponAccount

        #region HasResponsibleAccountHolderChanged
        /// <summary>
        /// Sets the out flag to false first. It becomes true only when a primary component exists,
        /// the collection returns a responsible account holder with data, and CompareApplicant
        /// reports that the two differ. With no primary component, it returns Success and false.
        /// </summary>
        protected override Result HasResponsibleAccountHolderChanged(ref bool hasRespAccountHolderChanged)
        {
            Result result = Result.Success;
            hasRespAccountHolderChanged = false;

            IApplicant applRespAccountHolder;

            //get the comp with the new res acct holder (from selections)
            ICommonApplicant applFirst = (ICommonApplicant)CompList.GetById<ICommonApplicant>(m_COMPID_PRIMARYAPPLICANT);
            IProjectApplication proj = CompList.GetById<IProjectApplication>(m_CDRProject);

            if (applFirst != null)
            {
                result += proj.Applicants.GetRespAccountHolder(out applRespAccountHolder);

                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    hasRespAccountHolderChanged = !applFirst.CompareApplicant(applRespAccountHolder as ICommonApplicant);
                }
            }

            return result;
        }

        #endregion

        #endregion

        #region Add/changepropOwers

        #region OnApplicantModalClose
        /// <summary>
        /// Closes the modal view, removes the contact applet bound to the edit applicant, then
        /// reloads the grid's column setup. The Result from the grid load is added to the close
        /// Result.
        /// </summary>
        public Result OnApplicantModalClose()
        {
            Result result = CloseView();
            RemoveApplicantChildApplets();

            result += LoadApplicantsGrid();
            return result;

        }
        #endregion

        #region EmptyPrimaryApplicant
        /// <summary>
        /// Returns false as soon as any control value whose key contains both "UCCApplicantSwap"
        /// and "name" (ignoring case) holds text. Only "" and a single space count as empty, so "
        /// " counts as filled.
        /// </summary>
        private bool EmptyPrimaryApplicant()
        {
            bool bEmptyValue = true;
            IDictionaryEnumerator idict = VContext.ControlValues.GetEnumerator();

            if (null != idict)
            {
                while (idict.MoveNext())
                {
                    string key = idict.Key.ToString();
                    key = key.ToUpper();
                    if (key.ToUpper().Contains(("UCCApplicantSwap").ToUpper()) && key.ToUpper().Contains("name".ToUpper()))
                    {
                        string val = idict.Value.ToString();
                        if (val.Length > 0 && val != " ")
                        {
                            bEmptyValue = false;
                        }
                    }
                }
            }

            return bEmptyValue;
        }
        #endregion

        #region OnApplicantRowAdd
        public Result OnApplicantRowAdd()
        {
            Result result = Result.Success;

            result = ValidateChildApplets();
            // A warning from the child applets stops the add just like an error, and that Result
            // is returned unchanged.
            if (!result.IsSuccess || result.Severity == ResultSeverity.Warning) //got a warning or error
                return result;

            try
            {
                // The primary applicant is set and the keys are renumbered before the edit applet
                // opens, so the applet sees current keys. SaveApplicantValues is passed as the
                // delegate that snapshots the list.
                result = SetPrimaryApplicant();
                if (result.IsSuccess)
                {
                    MakeKey();

                    IProjectApplication proj = (IProjectApplication)(CompList.GetByID(m_CDRProject));

                    result = CallChildApplet(
                        "Welririx.CDR.Project.ProjApplicantEditApplet",
                        OnProjApplicantEditSave, proj,
                        new EventDelegate(SaveApplicantValues));
                }
            }
            catch (Exception exc)
            {
                // Exceptions here become an error Result with code 1 rather than being shown in a
                // box.
                result = new Result(1, ResultSeverity.Error, exc);
            }

            return result;
        }
        #endregion

        #region OnApplicantRowChange
        /// <param name="key"></param>
        public Result OnApplicantRowChange(object key)
        {
            Result result = Result.Success;
            try
            {
                // Same gate as adding a row: warnings or errors from the child applets end the
                // change before any lookup.
                result = this.ValidateChildApplets();

                // Warnings stop the edit as well as errors from child validation.
                if (!result.IsSuccess || result.Severity == ResultSeverity.Warning) //got a warning or error
                    return result;

                result = SetPrimaryApplicant();
                if (result.IsSuccess)
                {
                    IProjectApplication proj = (IProjectApplication)(CompList.GetByID(m_CDRProject));
                    if (proj != null)
                    {
                        IApplicant appl = null;

                        // The grid key is looked up in the project's applicant collection. The
                        // edit applet opens only when the lookup succeeds and returns an
                        // applicant.
                        result = proj.Applicants.FindByKey<IApplicant>(key, ref appl);

                        if (result.IsSuccess && appl != null)
                        {
                            result = CallChildApplet(
                                "Welririx.CDR.Project.ProjApplicantEditApplet",
                                OnProjApplicantEditSave, appl, proj,
                                new EventDelegate(SaveApplicantValues));
                        }
                    }
                }
            }
            catch (Exception exc)
            {
                // Exceptions are shown in an error box, and result keeps whatever value it last
                // held.
                OpenErrorBox(exc);
            }

            return result;
        }
        #endregion

        #region OnApplicantRowDelete
        public void OnApplicantRowDelete()
        {
            // Deletion itself is delegated to DeleteApplicant with the project's applicants and
            // the applicant grid id.
            IProjectApplication proj = CompList.GetById<IProjectApplication>(m_CDRProject);
            DeleteApplicant(proj.Applicants, "gProjApplicantGrid");
        }
        #endregion

        #endregion

        #region OnPrimaryCheckBoxSelect/Deselect
        /// <summary>
        /// Marks only the edit component as primary. Other applicants keep their flags;
        /// UncheckPrimaryAppl is the method that clears them.
        /// </summary>
        public void OnProjPrimaryCheckBoxSelect()
        {
            string bindname = m_APProjAPL;

            IApplicant curAPPL = (IApplicant)(CompList.GetByID(bindname));
            if (curAPPL != null)
            {
                curAPPL.IsPrimaryApplicant = true;
            }
        }

        /// <summary>
        /// Clears the primary flag on the edit component only, and does nothing when no such
        /// component is registered.
        /// </summary>
        public void OnProjPrimaryCheckBoxDeselect()
        {
            string bindname = m_APProjAPL;

            IApplicant curAPPL = (IApplicant)(CompList.GetByID(bindname)); ;
            if (curAPPL != null)
            {
                curAPPL.IsPrimaryApplicant = false;
            }
        }

        /// <param name="coll"></param>
        /// <param name="linkedPageName"></param>
        protected override Result GetAgencyPageExtension( out AgencyPageExtensionColl coll, out string linkedPageName)
        {
            // Passes both out values straight through from the base class without adding anything.
            return base.GetAgencyPageExtension(out coll, out linkedPageName);
        }
        #endregion

        #region ProjApplFinish

        #region OnProjApplFinishClick
        public Result OnApplicantFinishClick()
        {
            Result result2 = Result.Success;

            // The Boolean from page validation is not used here, and the outcome depends on
            // ValidatePrimaryApplicant below.
            this.ValidatePageControls(); //re validate does not refresh tag

            IProjectApplication projAppl = (IProjectApplication)(CompList.GetByID(m_CDRProject));
            if (projAppl != null)
            {
                result2 = this.ValidatePrimaryApplicant();
                if (result2.IsSuccess)
                {
                    // A successful Result can still carry a "Duplicate Applicant" warning. That
                    // case puts a message on the capacity field, using the local string
                    // "PriApplDuplicate" or fixed text when the string is not found.
                    if (result2.Severity == ResultSeverity.Warning &&
                            result2.Description == "Duplicate Applicant")
                    {
                        string desc = "";
                        Result L_info = this.LoadLocalString(ref desc, "PriApplDuplicate");
                        if (L_info.IsNoDataFound)
                            desc = "Duplicate of primary applicant";
                        this.SetValidationMessage("ebCapacityType", desc);
                    }
                    //check to see if one of our dll events fails the validate 
                    //(primary check, duplicate, etc)
                    object objresult = null;
                    // The agency events' Result replaces the primary applicant Result, so the
                    // returned value reflects these events.
                    result2 = ServerApplication.InvokeAllAgencyEvents("Welririx.CDR.Project.ProjectApplication",
                          "CustomValidate", this.CurrentUser, ref objresult, projAppl);

                    if (projAppl.Applicants.Count > 0)
                    {
                        //cleanup any empty applicants
                        ArrayList emptyRefs = new ArrayList();
                        // Applicants with a contact key of 1 or less are collected first and
                        // removed in a second loop, so the collection is not changed while it is
                        // being enumerated. This cleanup runs whatever the agency events returned.
                        foreach (IApplicant afla in projAppl.Applicants)
                        {
                            if (afla.Contact.ContactKey <= 1)
                            {
                                emptyRefs.Add(afla);
                            }
                        }
                        foreach (object obj in emptyRefs)
                        {
                            projAppl.Applicants.Remove((IApplicant)obj);
                        }
                    }
                }
            }

            return result2;
        }
        #endregion

        #region SaveApplicantValues

        /// <param name="args"></param>
        public Result SaveApplicantValues(params object[] args)
        {
            
            // Copies the project's current applicants into a new collection registered under
            // m_COMPID_TEMPAPPLICANTS. The arguments are ignored, and Success is returned on every
            // path, including when there is no project or no new collection.
            Result result = Result.Success;

            IProjectApplication appl = (IProjectApplication)(CompList.GetByID(m_CDRProject));
            if (appl != null)
            {
                //we need to create a new list for temp storage
                IApplicantCollection tempA = NewComponent<IApplicantCollection>();
                if (tempA != null)
                {
                    tempA.CopyFrom(appl.Applicants);
                    CompList.Add(tempA, m_COMPID_TEMPAPPLICANTS);
                }
            }
            return result;
        }
        #endregion
        #endregion
        #endregion
        #endregion
    }
}
