/*
 * Validates and loads the tabs of the project start-application applet, working on the project
 * component that CompList returns for m_CDRProject. The CheckConstraintOn methods compare that
 * project with per-section constraint settings and append a message to ValidationErrorList for
 * each required field that is empty. The Rule_swp methods load a tab's user control into the
 * tpApplInfo page and remember its container's client-ID prefix. The OnSelect methods record the
 * current tab in state and use TabPageState flags so constraints are applied once per visit.
 * OnValidateTabPage runs child-applet validation, refreshes site data and switches tabs only when
 * ValidatePageControls passes; DATAMINERFLAG, cleared when the primary site changes, lets the
 * workbench tab rerun the data miners once.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Security;
using Welririx.CDR;
using Welririx.CDR.Project;
using System.Web.UI;
using Welririx.Resources;
using Welririx.AssetManagement;
using Welririx.Property;
using Welririx.Search;

namespace Welririx.CDR.Project
{
    /// <summary>
    /// Start Application Covert Applet
    /// </summary>
    public partial class ProjectApplet : CDRStartApplicationAppletBase,  ILocationBasedStartProcess
    {
        #region Applet Specific Utility methods

        #region CheckConstraintOnJobDecsriptionTab
        /// <summary>
        /// CheckConstraintOnJobDecsriptionTab
        /// </summary>
        /// <param name="ValidationErrorList"></param>
        /// <param name="oProj"></param>
        /// <param name="res"></param>
        /// <returns></returns>
        private bool CheckConstraintOnJobDecsriptionTab(Hashtable[] ValidationErrorList, IProjectApplication oProj, ref Result res)
        {
            // Starts as true and turns false as soon as any required section is found empty; every
            // remaining section is still checked, so all missing fields are reported in one pass.
            bool bSuccess = true;
            // Overwritten by each GetConstraintSetting call below, so its initial Optional value
            // only matters if a lookup leaves it unchanged.
            CDRConstraintsEnum eConstraint = CDRConstraintsEnum.Optional;
            // New errors are appended after the entries already in the first hashtable, so earlier
            // tabs' messages keep their slots; each i++ below moves to the next free slot.
            int i = ValidationErrorList[0].Count;

            //Estimate Name
            res += GetConstraintSetting(CDRConstraintControlEnum.cdrConstraintControlJobDescriptionEstimateNameSection, out eConstraint);
            // A section is checked only while the accumulated res still reports success after its
            // constraint lookup.
            if (res.IsSuccess == true)
            {
                // Only Required triggers a check; any other constraint value lets an empty field
                // pass.
                if (eConstraint == CDRConstraintsEnum.Required)
                {
                    // The estimate name is read from the page control rather than from oProj, so
                    // it reflects what is currently typed even if the project has not been updated
                    // yet.
                    if (((string)GetControlValue(GetDecoratedName("ebEstimateName"))).Length <= 0)
                    {
                        string strErrEstimateNameRequired = "";
                        // A localized message is used when the resource exists; the English text
                        // below is the fallback when the lookup reports no data.
                        Result tmp = LoadLocalString(ref strErrEstimateNameRequired, "InvldJobEstName");
                        if(tmp.IsNoDataFound)
                        {
                            strErrEstimateNameRequired = "Job Estimation Name is required";
                        }
                        // The last argument is an empty string for every constraint error added in
                        // this method.
                        AddToValidationList(ValidationErrorList, i++, eValidationErrors.ConstraintError, strErrEstimateNameRequired, "");
                        bSuccess = false;
                    }
                }
            }

            //Work Type
            res += GetConstraintSetting(CDRConstraintControlEnum.cdrConstraintControlJobDescriptionWorkTypeSection, out eConstraint);
            if (res.IsSuccess == true)
            {
                if (eConstraint == CDRConstraintsEnum.Required)
                {
                    // Length <= 0 means a code of a single space counts as filled here, unlike the
                    // Trim() checks further down.
                    if (((IProjectApplicationBase)oProj).WorkType.Code.Length <= 0)
                    {
                        string strErrWorkTypeRequired = "Work Type is required";
                        if (ValidationErrorList != null)
                        {
                            AddToValidationList(ValidationErrorList, i++, eValidationErrors.ConstraintError, strErrWorkTypeRequired, "");
                            bSuccess = false;
                        }
                    }
                }
            }

            //Occupancy Type
            res += GetConstraintSetting(CDRConstraintControlEnum.cdrConstraintControlJobDescriptionOccTypeSection, out eConstraint);
            if (res.IsSuccess == true)
            {
                if (eConstraint == CDRConstraintsEnum.Required)
                {
                    // Same rule as Work Type: only a zero-length occupancy code fails.
                    if (((IProjectApplicationBase)oProj).OccupancyType.Code.Length <= 0)
                    {
                        string strErrOccupancyTypeRequired = "Occupancy Type is required";
                        if (ValidationErrorList != null)
                        {
                            AddToValidationList(ValidationErrorList, i++, eValidationErrors.ConstraintError, strErrOccupancyTypeRequired, "");
                            bSuccess = false;
                        }
                    }
                }
            }

            //Work Area
            res += GetConstraintSetting(CDRConstraintControlEnum.cdrConstraintControlJobDescriptionBuildingAreaSection, out eConstraint);
            if (res.IsSuccess == true)
            {
                if (eConstraint == CDRConstraintsEnum.Required)
                {
                    // A numeric field counts as missing when it is zero or negative, so an area of
                    // 0 fails the Required check.
                    if (((IProjectApplicationBase)oProj).BuildingArea <= 0)
                    {
                        string strErrBuildingAreaRequired = "Size Area is required";
                        if (ValidationErrorList != null)
                        {
                            AddToValidationList(ValidationErrorList, i++, eValidationErrors.ConstraintError, strErrBuildingAreaRequired, "");
                            bSuccess = false;
                        }
                    }
                    // The building-area section also requires a unit of measure; Trim() makes a
                    // whitespace-only code count as empty, so a single space fails this check.
                    if (((IProjectApplicationBase)oProj).AreaSizeUnitOfMeasure.Code.Trim() == "")
                    {
                        string strErrUnitofMeasureRequired = "Measure unit is required";
                        if (ValidationErrorList != null)
                        {
                            AddToValidationList(ValidationErrorList, i++, eValidationErrors.ConstraintError, strErrUnitofMeasureRequired, "");
                            bSuccess = false;
                        }
                    }
                }
            }

            //Project Size Description
            res += GetConstraintSetting(CDRConstraintControlEnum.cdrConstraintControlJobDescriptionProjectSizeDescSection, out eConstraint);
            if (res.IsSuccess == true)
            {
                if (eConstraint == CDRConstraintsEnum.Required)
                {
                    // Whitespace-only descriptions count as empty because of Trim().
                    if (((IProjectApplicationBase)oProj).ProjectSizeDescription.Trim() == "")
                    {
                        string strErrSDescRequired = "Size Description is required";
                        if (ValidationErrorList != null)
                        {
                            AddToValidationList(ValidationErrorList, i++, eValidationErrors.ConstraintError, strErrSDescRequired, "");
                            bSuccess = false;
                        }
                    }
                }
            }

            //Project/Phase Name
            res += GetConstraintSetting(CDRConstraintControlEnum.cdrConstraintControlJobDescriptionProjectPhaseNameSection, out eConstraint);
            if (res.IsSuccess == true)
            {
                if (eConstraint == CDRConstraintsEnum.Required)
                {
                    // Length check only, so a name made of spaces passes.
                    if (((IProjectApplicationBase)oProj).ProjectPhaseName.Length <= 0)
                    {
                        string strErrProjectPhaseNameRequired = "Project/Phase Name is required";
                        if (ValidationErrorList != null)
                        {
                            AddToValidationList(ValidationErrorList, i++, eValidationErrors.ConstraintError, strErrProjectPhaseNameRequired, "");
                            bSuccess = false;
                        }
                    }
                }
            }

            //Priority
            res += GetConstraintSetting(CDRConstraintControlEnum.cdrConstraintControlJobDescriptionPrioritySection, out eConstraint);
            if (res.IsSuccess == true)
            {
                if (eConstraint == CDRConstraintsEnum.Required)
                {
                    if (((IProjectApplicationBase)oProj).Priority.Code.Length <= 0)
                    {
                        string strErrPriorityRequired = "Priority is required";
                        if (ValidationErrorList != null)
                        {
                            AddToValidationList(ValidationErrorList, i++, eValidationErrors.ConstraintError, strErrPriorityRequired, "");
                            bSuccess = false;
                        }
                    }
                }
            }

            //No. of Projects
            res += GetConstraintSetting(CDRConstraintControlEnum.cdrConstraintControlJobDescriptionNoOfProjectsSection, out eConstraint);
            if (res.IsSuccess == true)
            {
                if (eConstraint == CDRConstraintsEnum.Required)
                {
                    // Zero or a negative count fails; for example NumberOfProjects = 0 adds
                    // "Number of Projects is required".
                    if (((IProjectApplicationBase)oProj).NumberOfProjects <= 0)
                    {
                        string strErrNoProjRequired = "Number of Projects is required";
                        if (ValidationErrorList != null)
                        {
                            AddToValidationList(ValidationErrorList, i++, eValidationErrors.ConstraintError, strErrNoProjRequired, "");
                            bSuccess = false;
                        }
                    }
                }
            }

            //No. of Pages
            res += GetConstraintSetting(CDRConstraintControlEnum.cdrConstraintControlJobDescriptionNoOfPagesSection, out eConstraint);
            if (res.IsSuccess == true)
            {
                if (eConstraint == CDRConstraintsEnum.Required)
                {
                    if (((IProjectApplicationBase)oProj).NumberOfPages <= 0)
                    {
                        string strErrNoPageRequired = "Number of Pages is required";
                        if (ValidationErrorList != null)
                        {
                            AddToValidationList(ValidationErrorList, i++, eValidationErrors.ConstraintError, strErrNoPageRequired, "");
                            bSuccess = false;
                        }
                    }
                }
            }

            //Declared Valuation 
            res += GetConstraintSetting(CDRConstraintControlEnum.cdrConstraintControlJobDescriptionDeclaredValuationSection, out eConstraint);
            if (res.IsSuccess == true)
            {
                if (eConstraint == CDRConstraintsEnum.Required)
                {
                    // Valuations follow the same rule as the counts: a value of 0 is treated as
                    // not entered.
                    if (((IProjectApplicationBase)oProj).DeclaredValuation <= 0)
                    {
                        string strErrDecValRequired = "Declared Valuation is required";
                        if (ValidationErrorList != null)
                        {
                            AddToValidationList(ValidationErrorList, i++, eValidationErrors.ConstraintError, strErrDecValRequired, "");
                            bSuccess = false;
                        }
                    }
                }
            }

            //Calculated Valuation
            res += GetConstraintSetting(CDRConstraintControlEnum.cdrConstraintControlJobDescriptionCalculatedValuationSection, out eConstraint);
            if (res.IsSuccess == true)
            {
                if (eConstraint == CDRConstraintsEnum.Required)
                {
                    if (((IProjectApplicationBase)oProj).CalculatedValuation <= 0)
                    {
                        string strErrCalValRequired = "Calculated Valuation is required";
                        if (ValidationErrorList != null)
                        {
                            AddToValidationList(ValidationErrorList, i++, eValidationErrors.ConstraintError, strErrCalValRequired, "");
                            bSuccess = false;
                        }
                    }
                }
            }

            //description of project
            res += GetConstraintSetting(CDRConstraintControlEnum.cdrConstraintControlJobDescriptionCommentSection, out eConstraint);
            if (res.IsSuccess == true)
            {
                if (eConstraint == CDRConstraintsEnum.Required)
                {
                    // The project description is stored in the Comments property; whitespace-only
                    // text fails.
                    if (((IProjectApplicationBase)oProj).Comments.Trim() == "")
                    {
                        string strErrDescRequired = "Description of project is required";
                        if (ValidationErrorList != null)
                        {
                            AddToValidationList(ValidationErrorList, i++, eValidationErrors.ConstraintError, strErrDescRequired, "");
                            bSuccess = false;
                        }
                    }
                }
            }

            //Phase Number
            res += GetConstraintSetting(CDRConstraintControlEnum.cdrConstraintControlJobDescriptionPhaseNumberSection, out eConstraint);
            if (res.IsSuccess == true)
            {
                if (eConstraint == CDRConstraintsEnum.Required)
                {
                    if (((IProjectApplicationBase)oProj).PhaseNumber.Trim() == "")
                    {
                        string strErrPhaseNoRequired = "Phase number is required";
                        if (ValidationErrorList != null)
                        {
                            AddToValidationList(ValidationErrorList, i++, eValidationErrors.ConstraintError, strErrPhaseNoRequired, "");
                            bSuccess = false;
                        }
                    }
                }
            }

            //Sub-division
            res += GetConstraintSetting(CDRConstraintControlEnum.cdrConstraintControlJobDescriptionSubdivisionSection, out eConstraint);
            if (res.IsSuccess == true)
            {
                if (eConstraint == CDRConstraintsEnum.Required)
                {
                    // The subdivision is checked through its code, trimmed, so a blank or
                    // space-only code fails.
                    if (((IProjectApplicationBase)oProj).SubDivision.Code.Trim() == "")
                    {
                        string strErrSubdivisionRequired = "Subdivision code is required";
                        if (ValidationErrorList != null)
                        {
                            AddToValidationList(ValidationErrorList, i++, eValidationErrors.ConstraintError, strErrSubdivisionRequired, "");
                            bSuccess = false;
                        }
                    }
                }
            }



            // True only when no required section on the job description tab was empty.
            return bSuccess;
        }
        #endregion
        #region CheckConstraintOnApplicantTab
        /// <summary>
        /// CheckConstraintOnApplicantTab
        /// </summary>
        /// <param name="ValidationErrorList"></param>
        /// <param name="oProj"></param>
        /// <param name="res"></param>
        /// <returns></returns>
        private bool CheckConstraintOnApplicantTab(Hashtable[] ValidationErrorList, IProjectApplication oProj, ref Result res)
        {
            // Set to false by either the account-holder rule or the applicant-required constraint;
            // the two are checked independently.
            bool bSuccess = true;
            CDRConstraintsEnum eConstraint = CDRConstraintsEnum.Optional;
            // Starting index for the messages this method adds to the first hashtable.
            int i = ValidationErrorList[0].Count;
            //One Applicant is accurance holder is required when user has accurance purchased
            if (CurrentUser.HasPurchasedServerLicense("CDR Billing"))
            {
                {
                    IApplicant oPrimaryApplicant = null;

                    // Cast plus FirstOrDefault finds the first applicant flagged as responsible
                    // account holder; null means none is flagged, including when the list is
                    // empty.
                    oPrimaryApplicant = oProj.Applicants.Cast<IApplicant>().FirstOrDefault(x => x.IsRespAccountHolder);
                    if (oPrimaryApplicant == null)
                    {
                        // This message is looked up through the base type, and unlike the other
                        // messages it has no English fallback here.
                        string strAccHolderRequired = LoadLocalString("AccountHolderRequired", GetType().BaseType);
                        AddToValidationList(ValidationErrorList, i, eValidationErrors.ConstraintError, strAccHolderRequired, "");
                        bSuccess = false;
                    }
                }
            }

            // Unlike the account-holder rule, this check depends on the configured
            // applicant-section constraint.
            res += GetConstraintSetting(CDRConstraintControlEnum.cdrConstraintControlApplicantSection, out eConstraint);
            if (res.IsSuccess == true)
            {
                if (eConstraint == CDRConstraintsEnum.Required)
                {
                    // Applicants is counted through ICollection; any applicant, whether or not it
                    // is the account holder, satisfies this check.
                    if (((ICollection)oProj.Applicants).Count <= 0)
                    {
                        string strApplicantRequired = "";

                        Result tmp = LoadLocalString(ref strApplicantRequired, "ReqdApplicant");
                        if (tmp.IsNoDataFound)
                        {
                            strApplicantRequired = "Applicant is required";
                        }
                        AddToValidationList(ValidationErrorList, i, eValidationErrors.ConstraintError, strApplicantRequired, "");
                        bSuccess = false;
                    }
                }
            }

            return bSuccess;
        }
        #endregion
        #region CheckConstraintOnSiteTab
        /// <summary>
        /// CheckConstraintOnSiteTab
        /// </summary>
        /// <param name="ValidationErrorList"></param>
        /// <param name="oProj"></param>
        /// <param name="res"></param>
        /// <returns></returns>
        private bool CheckConstraintOnSiteTab(Hashtable[] ValidationErrorList, IProjectApplication oProj, ref Result res)
        {
            // Two constraint variables keep the primary-site and associated-site settings apart.
            bool bSuccess = true;
            CDRConstraintsEnum eConstraint = CDRConstraintsEnum.Optional;
            CDRConstraintsEnum eConstraintPrim = CDRConstraintsEnum.Optional;
            int i = ValidationErrorList[0].Count;

            res += GetConstraintSetting(CDRConstraintControlEnum.cdrConstraintControlSitePrimarySection, out eConstraint);
            if (res.IsSuccess == true)
            {
                if (eConstraint == CDRConstraintsEnum.Required)
                {
                    // Keys of 1 or less are treated as no selection, so the primary site is
                    // missing only when none of address, asset, parcel or property has a key above
                    // 1; any one of them satisfies the rule.
                    if (oProj.Address.AddressKey <= 1
                      && oProj.Asset.AssetKey <= 1
                      && oProj.Parcel.ParcelKey <= 1
                      && oProj.Property.PropertyKey <= 1)
                    {
                        string strPrimarySiteRequired = "";
                        Result tmp = LoadLocalString(ref strPrimarySiteRequired, "ReqdPrimarySite");
                        if (tmp.IsNoDataFound)
                        {
                            strPrimarySiteRequired = "Primary Site is required";
                        }
                        // Reported as PrimarySiteError rather than ConstraintError, so this entry
                        // is tagged with its own error kind.
                        AddToValidationList(ValidationErrorList, i++, eValidationErrors.PrimarySiteError, strPrimarySiteRequired, "");
                        bSuccess = false;
                    }
                }
            }

            res += GetConstraintSetting(CDRConstraintControlEnum.cdrConstraintControlSiteAssociatedSiteSection, out eConstraintPrim);
            if (res.IsSuccess == true)
            {
                if (eConstraintPrim == CDRConstraintsEnum.Required)
                {
                    // Associated sites are a separate list from the primary site; an empty list
                    // fails only when this section is Required.
                    if (oProj.AssociatedSites.Count <= 0)
                    {
                        string strAssocSiteRequired = "";
                        Result tmp = LoadLocalString(ref strAssocSiteRequired, "ReqdAssocSite");
                        if (tmp.IsNoDataFound)
                        {
                            strAssocSiteRequired = "Associated Site is required";
                        }

                        // Tagged as AssociatedSiteError so it is distinguishable from the
                        // primary-site message.
                        AddToValidationList(ValidationErrorList, i, eValidationErrors.AssociatedSiteError, strAssocSiteRequired, "");
                        bSuccess = false;
                    }
                }
            }
            // True when neither the primary-site nor the associated-site requirement failed.
            return bSuccess;
        }
        #endregion
        #endregion
        /// <summary>
        /// Rule_swpSites
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result Rule_swpSites(params object[] keys)
        {
            Result result = Result.Success;
            IProjectApplication oProj = (IProjectApplication)CompList.GetByID(m_CDRProject);

            // keys[0] is the tab id passed by the caller; the site tab's user control is loaded
            // into the tpApplInfo tab page and its Result replaces the initial success.
            result = base.FillTab(GetDecoratedName("tpApplInfo"), (string)keys[0], PagePath + "/StartProjSiteTab.ascx");
            // The prefix is computed only once and then kept, so later calls reuse the first value
            // found.
            if (SiteTabDecorator == null)
            {
                UserControlContainer ucc = (UserControlContainer)FindControl("ctlInfo");
                if (ucc != null)
                {
                    // Keeps the part of the client ID before "ctlInfo"; for example a ClientID of
                    // "pg_tab_ctlInfo" gives "pg_tab_", which can be prepended to other control
                    // names on the site tab.
                    SiteTabDecorator = ucc.ClientID.Substring(0, ucc.ClientID.IndexOf("ctlInfo"));
                }
            }

            // The Asset option is added to the site-type drop-down only when HasAsset is true, so
            // otherwise "asset" cannot be chosen there.
            if(HasAsset)
            {
                //add asset to Options
                Welririx.UI.Web.Controls.DropDownBox ddb = (Welririx.UI.Web.Controls.DropDownBox)FindControl("ddbSiteType");
                Welririx.UI.Web.Controls.DropDownItem item = new DropDownItem();
                
                if (ddb != null && item != null)
                {
                    item.ID="ddiAsset";
                    item.Value = "asset";
                    item.Text = "Asset";
                    item.Image = "";
                    ddb.AddItem(item);
                }

            }

            // Restores the drop-down to the remembered primary-site type after the tab is rebuilt.
            SetControlValue("ddbSiteType", PrimarySite);

            return result;
        }

        /// <summary>
        /// Rule_swpApplicants
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result Rule_swpApplicants(params object[] keys)
        {
            Result result = Result.Success;
            // Loads the applicants tab control into the same tpApplInfo page, combining its Result
            // with the initial success.
            result += base.FillTab(GetDecoratedName("tpApplInfo"), (string)keys[0], PagePath + "/StartProjApplicantsTab.ascx");
            if (ContactTabDecorator == null)
            {
                UserControlContainer ucc1 = (UserControlContainer)FindControl("uccApplicantSwap");

                if (ucc1 != null)
                {
                    // Same prefix rule as the site tab, but cut at "uccApplicantSwap"; the value
                    // is stored in ContactTabDecorator only while it is still null.
                    ContactTabDecorator = ucc1.ClientID.Substring(0, ucc1.ClientID.IndexOf("uccApplicantSwap"));
                }
            }
            return result;
        }

        /// <summary>
        /// OnValidateTabPage
        /// </summary>
        /// <param name="ids"></param>
        /// <returns></returns>
        public Result OnValidateTabPage(params object[] ids)
        {
            Result result = Result.Success;
            // With no arguments nothing is validated and success is returned; ids[0] names the tab
            // the user wants to move to.
            if (ids.Length > 0)
            {
                // ValidationType "Tab" tells ValidatePageControls to run the work-type, occupancy
                // and negative-number checks.
                ValidationType = (string)"Tab";
                NextTab = (string)ids[0];
                result = base.ValidateChildApplets();
                // A failure or a warning from child applets stops here, so the tab does not change
                // and the site refresh below is skipped.
                if (!(result.IsSuccess) || (result.Severity == ResultSeverity.Warning))
                {
                    return result;
                }

                IProjectApplication oProj = (IProjectApplication)CompList.GetByID(m_CDRProject);
                if (oProj != null)
                {
                    // Only address and asset primary sites refresh the linked location, and both
                    // use the project's address key.
                    if ((PrimarySite == "address" || PrimarySite == "asset"))
                    {
                        //Apply site search conditions
                        result = FillLinkedLocation(ApplicationSiteOption.AddressSearch, oProj.Address.AddressKey);
                        if (result.IsSuccess)
                        {
                            // Grids are reloaded only when filling the linked location succeeded;
                            // otherwise its failing result is kept.
                            result = LoadSitesGrids();
                        }
                        // The key combines type and address key, for example "address_1234"; a
                        // change from LastSiteKey clears DATAMINERFLAG so OnSelectWorkbenchTab
                        // runs the data miners again for the new site.
                        PrimarySiteKey = PrimarySite + "_" + oProj.Address.AddressKey.ToString();
                        if (PrimarySiteKey != LastSiteKey)
                        {
                            SaveStateValue(DATAMINERFLAG, false);
                            LastSiteKey = PrimarySiteKey;
                        }

                    }
                }


                // The tab switch happens only when page-control validation passes; otherwise the
                // user stays on the current tab with the messages set.
                if (ValidatePageControls())
                {
                    // Moves tpApplInfo to the requested tab and adds that call's result to the one
                    // built above.
                    result += base.SetCurrentTab("tpApplInfo", (string)ids[0]);
                }
            }
            return result;
        }

        /// <summary>
        /// ValidatePageControls
        /// </summary>
        /// <returns></returns>
        protected bool ValidatePageControls()
        {
            // The base validation result is combined into the return value at the end, so a base
            // failure still yields false.
            bool res = base.ValidatePageControls();
            Result result = Result.Success;
            bool bStatus = true;
            IProjectApplication oProj = (IProjectApplication)this.CompList.GetByID(m_CDRProject);
            if (oProj != null)
            {
                // A fresh application-type component is created and loaded by the project's type
                // code instead of relying on the copy held by the project.
                IApplicationType oAType = (IApplicationType)ServerApplication.NewComponent("Welririx.CDR.Project.ApplicationType", null, base.CurrentUser);
                if (oAType != null)
                {
                    oAType.ApplicationType = oProj.ApplicationType.ApplicationType;

                    // A failed load throws below with the Result's description; a no-data result
                    // still counts as success and skips the expiry and access checks.
                    result += oAType.LoadByID();

                    if (result.IsSuccess)
                    {
                        if (!result.IsNoDataFound)
                        {
                            DateTime exDate = oAType.ExpireDate;
                            DateTime sysDate = DateTime.Now;

                            // An empty expire date means the type never expires; otherwise a type
                            // is expired on its expire date itself, because the comparison is >=
                            // on dates only.
                            if ((!(Component.IsEmptyValue(exDate.Date)) && (sysDate.Date >= exDate.Date)))
                            {
                                string strErrASStatusExpired = "Expired Application Type";
                                SetValidationMessage(GetDecoratedName("APTypeEditBox"), strErrASStatusExpired);
                                bStatus = false;
                            }
                            else if ((!(CurrentUser.HasAccess(
                                            new string[7]{"CDR","Project","Application Types",oProj.ApplicationType.ApplicationType,"Application","Start Application","Start Application"}))))
                            {
                                string strErrApplTypeAccess = "";
                                // The access message is set only when its localized string loads;
                                // bStatus turns false either way.
                                result += LoadLocalString(ref strErrApplTypeAccess, "NoAccessAPType");
                                if (result.IsSuccess)
                                {
                                    result += SetValidationMessage(GetDecoratedName("APTypeEditBox"), strErrApplTypeAccess);
                                }
                                bStatus = false;
                            }
                            else
                                result += oProj.ApplicationType.LoadByID();
                        }

                        // Save is enabled only when the type loaded with a key above 1 and passed
                        // the expiry and access checks; the filter-code checks below do not change
                        // the button.
                        if ((oAType.IsLoaded && oAType.ApplicationTypeKey > 1 && bStatus ==true))
                        {
                            result += Page.AddCommand(new CmdSetActionButtonAttribute("btnSave", true, "enabled", "true"));
                        }
                        else
                        {
                            result += Page.AddCommand(new CmdSetActionButtonAttribute("btnSave", true, "enabled", "false"));
                        }
                    }
                    else
                    {
                        throw new Exception(result.Description);
                    }
                }

                // The filter-code and negative-number checks run on tab validation, or on a type
                // change while the job description tab is current.
                if (ValidationType == "Tab" || (ValidationType == "TypeChange" && (string)GetStateValue(m_CurrentTab) == "tpgApplJobDescription"))
                {
                    string strError;
                    // An empty work type is not checked; a filled one must belong to the filter
                    // codes of the current application type.
                    if (oProj.WorkType.Code.Trim() != "")
                    {
                        if (CDRUtils.ValidateFilterCode(CDRProductFamily.Project, CDRFilterCodeGroupType.cdrFilterCodeGroupTypeAppType, oProj.ApplicationType.ApplicationType, oProj.WorkType.Code, CurrentUser) == false)
                        {
                            strError = "Invalid Work Type";
                            SetValidationMessage(GetDecoratedName("WorkTypeEditBox"), strError);
                            bStatus = false;
                        }
                    }

                    string strErrOccupancy;

                    // Exactly one occupancy check runs: with both application type and work type,
                    // the combined app/work/occupancy filter; with a work type only, the work-type
                    // filter; with no work type, the application-type/occupancy filter.
                    if (oProj.OccupancyType.Code.Trim() != "")
                    {
                        //Do not validate when the work type is not there because it is optional.
                        if (oProj.WorkType.Code.Trim() != "")
                        {
                            //Do not validate when the application type is not there because it is optional too.
                            if (oProj.ApplicationType.ApplicationType.Trim() != "")
                            {
                                if ((CDRUtils.ValidateAppTypeWorkTypeOccTypeFilterCode(CDRProductFamily.Project, oProj.ApplicationType.ApplicationType, oProj.WorkType.Code, oProj.OccupancyType.Code, CurrentUser) == false))
                                {
                                    strErrOccupancy = "Invalid Occupancy Type";
                                    SetValidationMessage(GetDecoratedName("OccupancyTypeEditBox"), strErrOccupancy);
                                    bStatus = false;
                                }
                            }
                            else if ((CDRUtils.ValidateFilterCode(CDRProductFamily.Project, CDRFilterCodeGroupType.cdrFilterCodeGroupTypeWorkTypeFilterCode, oProj.WorkType.Code, oProj.OccupancyType.Code, CurrentUser) == false))
                            {
                                strErrOccupancy = "Invalid Occupancy Type";
                                SetValidationMessage(GetDecoratedName("OccupancyTypeEditBox"), strErrOccupancy);
                                bStatus = false;
                            }
                        }
                        else if ((CDRUtils.ValidateFilterCode(CDRProductFamily.Project, CDRFilterCodeGroupType.cdrFilterCodeGroupTypeAppTypeOccType, oProj.ApplicationType.ApplicationType, oProj.OccupancyType.Code, CurrentUser) == false))
                        {
                            strErrOccupancy = "Invalid Occupancy Type";
                            SetValidationMessage(GetDecoratedName("OccupancyTypeEditBox"), strErrOccupancy);
                            bStatus = false;
                        }

                    }

                    // The raw text of the controls is read, so the check sees what the user typed
                    // rather than a parsed number.
                    string strNoOfPlanCopy = System.Convert.ToString(this.GetControlValueContaining("NoOfPlanEditBox"));
                    string strNoOfPage = System.Convert.ToString(this.GetControlValueContaining("NoOfPgEditBox"));

                    // Any hyphen counts as negative, so "-3" and also "3-4" are rejected.
                    if (strNoOfPlanCopy.Length > 0 && strNoOfPlanCopy.Contains("-"))
                    {
                        string strErrNegativePlanCopy = "NegativePlan";
                        // The message is loaded from the localized string keyed "NegativePlan" and
                        // sent to the page as a validation-message command.
                        Page.AddCommand(new CmdSetValidationMsg("NoOfPlanEditBox", base.LoadLocalString(strErrNegativePlanCopy, new string[1] { strErrNegativePlanCopy })));
                        bStatus = false;
                    }
                    if (strNoOfPage.Length > 0 && strNoOfPage.Contains("-"))
                    {
                        string strErrNegativePage = "NegativePage";
                        Page.AddCommand(new CmdSetValidationMsg("NoOfPgEditBox", base.LoadLocalString(strErrNegativePage, new string[1] { strErrNegativePage })));
                        bStatus = false;
                    }
                }
            }

            // Result is tested as a boolean here; a failed result from the type handling forces
            // false, otherwise both this method's checks and the base validation must pass.
            if (result)
                return bStatus && res;
            else
                return false;
        }

        /// <summary>
        /// Rule_swpJobDescription
        /// </summary>
        /// <param name="keys"></param>
        /// <returns></returns>
        public Result Rule_swpJobDescription(params object[] keys)
        {
            Result result = Result.Success;
            // Loads the job description tab control into tpApplInfo under the tab id in keys[0].
            result += base.FillTab(GetDecoratedName("tpApplInfo"), (string)keys[0], PagePath + "/StartProjJobDescriptionTab.ascx");
            return result;
        }
        /// <summary>
        /// Details Tab
        /// </summary>        
        /// <param name="keys"></param>
        /// <returns>Result</returns>
        public Result Rule_swpDetails(params object[] keys)
        {
            Result result = Result.Success;

            // The Result of FillTab is replaced below when a project exists, so only the reload
            // result is returned in that case.
            result = base.FillTab(GetDecoratedName("tpApplInfo"), (string)keys[0], PagePath + "/StartProjDetailsTab.ascx");
            IProjectApplication oProj = (IProjectApplication)this.CompList.GetByID(m_CDRProject);
            if (oProj != null)
            {
                // Reloads the agency detail records with true; OnSelectWorkbenchTab calls the same
                // method with false.
                result =  ReloadAgencyDetailRecords(true);
            }

            return result;
        }

        /// <summary>
        /// OnSelectSitesTab
        /// </summary>
        /// <returns></returns>
        public Result OnSelectSitesTab()
        {
            Result result = Result.Success;

            // Recording the current tab lets ValidatePageControls know which tab a type change
            // happened on.
            SaveStateValue(m_CurrentTab, "tpgApplSites");

            TabPageState pgState = (TabPageState)GetStateValue("TabPageState");
            if (pgState != null)
            {
                // Leaving the applicant tab for this one clears its loaded flag, so constraints
                // are reapplied the next time the applicants tab is selected.
                pgState.ApplicantIsLoaded = false;
                if (pgState.SiteIsLoaded)
                {
                    // The site tab was already prepared on an earlier visit, so its constraints
                    // are not applied again.
                    return result;
                }
                pgState.SiteIsLoaded = true;
            }
                // Runs on the first visit, or on every visit when no TabPageState is stored.
                result = ApplyConstraintOnSiteTab();


            return result;
        }

        /// <summary>
        /// SetPrimaryApplicant
        /// </summary>
        /// <returns>Result</returns>
        private Result SetPrimaryApplicant()
        {
            Result result = Result.Success;
            object oldApplicantKey = null;
            IProjectApplication oProj = (IProjectApplication)this.CompList.GetByID(m_CDRProject);
            // The primary applicant lives in CompList under its own id, separate from the
            // project's Applicants collection, and is added to that collection only below.
            IApplicant oPrimary = (IApplicant)this.CompList.GetByID(m_COMPID_PRIMARYAPPLICANT);
            // The contact control child applet supplies the contact chosen as primary; nothing
            // changes when it, the primary applicant or the project is missing.
            VisualDelegate ha = FindChild("Welririx.Resources.ContactControlApplet");
            if (ha != null && oPrimary!=null && oProj!=null)
            {
                oldApplicantKey = GetDelegateProperty(ha, "PrimaryKey");
                //the PrimaryKey can be: integer(in that case the ContactKey is the PrimaryKey)
                //or Welririx.Resouces.IContact(this case the PrimaryKey is a contact)
                if (oldApplicantKey != null)
                {
                    // An int key is copied into the existing contact, while an IContact replaces
                    // the contact object; any other type ends with an error Result and leaves the
                    // applicants unchanged.
                    if (oldApplicantKey is int)
                        oPrimary.Contact.ContactKey = (int)oldApplicantKey;
                    else if (oldApplicantKey is IContact)
                        oPrimary.Contact = (IContact)oldApplicantKey;
                    else
                        result = new Result(0, ResultSeverity.Error, "Contact information is not found.");

                    if (result.IsSuccess)
                    {
                        IApplicant oldPrimaryApplicant = null;

                        // The first applicant flagged as primary is the one that gets replaced or
                        // removed.
                        foreach (IApplicant app in oProj.Applicants)
                        {
                            if (app.IsPrimaryApplicant==true)
                            {
                                oldPrimaryApplicant = app;
                                break;
                            }
                        }

                        // A contact key above 1 means a real contact was chosen; otherwise the
                        // existing primary is only removed and no new one is added.
                        if (oPrimary.Contact.ContactKey > 1)
                        {
                            //if oldPrimary is NULL, it will be a newly added contactkey.
                            if (oldPrimaryApplicant!= null)
                            {
                                // The replacement keeps the old entry's IsAutoPopulated value
                                // before the old entry leaves the collection.
                                oPrimary.IsAutoPopulated = oldPrimaryApplicant.IsAutoPopulated;
                                oProj.Applicants.Remove(oldPrimaryApplicant);
                            }
						
						
                            oPrimary.IsPrimaryApplicant = true;

						
                            // The result of Add becomes the method's result.
                            result = oProj.Applicants.Add(oPrimary);
                        }
                        else
                        {
                            if (oldPrimaryApplicant!= null)
                                oProj.Applicants.Remove(oldPrimaryApplicant);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// OnSelectApplicantsTab
        /// </summary>
        /// <returns></returns>
        public Result OnSelectApplicantsTab()
        {
            Result result = Result.Success;

            // Recorded so later validation can tell which tab is current.
            SaveStateValue(m_CurrentTab, "tpgApplApplicants");

            TabPageState pgState = (TabPageState)GetStateValue("TabPageState");
            if (pgState != null)
            {
                // Constraints for this tab run only once until OnSelectSitesTab clears
                // ApplicantIsLoaded.
                if (pgState.ApplicantIsLoaded)
                {
                    return result;
                }
                pgState.ApplicantIsLoaded = true;
            }
            try
            {
                // The false argument is passed through to ApplyConstraintOnApplicantTab.
                result += this.ApplyConstraintOnApplicantTab(false);
            }

            catch (Exception e)
            {
                // Any exception while applying the constraints becomes an error Result with code
                // -1 instead of propagating.
                result = new Result(-1, ResultSeverity.Error, e);
            }

            return result;
        }

        /// <summary>
        /// OnSelectJobDescriptionTab
        /// </summary>
        /// <returns></returns>
        public Result OnSelectJobDescriptionTab()
        {
            Result result = Result.Success;

            SaveStateValue(m_CurrentTab, "tpgApplJobDescription");

            TabPageState pgState = (TabPageState)GetStateValue("TabPageState");
            if (pgState != null)
            {
                if (pgState.DescriptionIsLoaded)
                {
                    return result;
                }
                // Later visits return early until DescriptionIsLoaded is cleared.
                pgState.DescriptionIsLoaded = true;
            }

                // When no TabPageState exists, this runs on every visit.
                result = ApplyConstraintOnJobDecsriptionTab();
                IPlanCopyCollection copys = (IPlanCopyCollection)this.CompList.GetByID(m_COMPID_PLANCOPIES);
                if (copys != null)
                {
                    // Plan-copy handling runs only when the plan-copies component is present in
                    // CompList.
                    result += OnChangeNumberOfPlanCopies();
                }

            

            return result;
        }

        /// <summary>
        /// OnSelectWorkbenchTab
        /// </summary>
        /// <returns></returns>
        public Result OnSelectWorkbenchTab()
        {
			// Set before anything else, so it is true even if the steps below fail.
			IsDetailTabClicked = true;

            Result result = Result.Success;

            this.SaveStateValue(m_CurrentTab, "tpgApplDetails");

            // Details are reloaded on every visit, before the TabPageState check, unlike the other
            // tabs.
            result += ReloadAgencyDetailRecords(false);

            // A false flag means the data miners have not run for the current primary site; the
            // flag is set before running them so they run once even if they fail.
            if ((bool)GetStateValue(DATAMINERFLAG) == false) 
            {
                IProjectApplication oProj = (IProjectApplication)this.CompList.GetByID(m_CDRProject);
                if (oProj != null)
                {
                    SaveStateValue(DATAMINERFLAG, true);
                    Result dmResult;
                    // Runs the data miners registered for the BeforeWorkbench event; a failure
                    // opens an error box but does not change the returned result.
                    dmResult = oProj.ProcessesDataMiners("Welririx.CDR.Project.ProjectApplet:BeforeWorkbench", "GIS");
                    if (!(dmResult.IsSuccess))
                    {
                        OpenErrorBox(dmResult);
                    }
                }
            }

            TabPageState pgState = (TabPageState)GetStateValue("TabPageState");
            if (pgState != null)
            {
                // The flag only records the first visit; the method returns the same result either
                // way.
                if (pgState.DetailsIsLoaded)
                {
                    return result;
                }
                pgState.DetailsIsLoaded = true;
            }

            return result;
        }

        /// <summary>
        /// Get Application Type Validation Flags
        /// </summary>
        /// <param name="sApType"></param>
        /// <param name="bIsValid"></param>
        /// <param name="bIsExpired"></param>
        /// <param name="bIsEmpty"></param>
        /// <param name="sMessage"></param>
        /// <returns></returns>
        private Result GetAPTypeValidationFlags(
            string sApType,
            ref bool bIsValid,
            ref bool bIsExpired,
            ref bool bIsEmpty,
            ref string sMessage)
        {
            Result oResult = Result.Success;
            Result validateResult = Result.Success;
            // Stays false when sApType is null, empty or a single space, since access is checked
            // only for a real type code.
            bool bHaveAccesRight = false;

            // All outputs are reset first, so callers never see values left over from a previous
            // call.
            bIsValid = false;
            bIsExpired = false;
            bIsEmpty = false;
            sMessage = "";

            if (sApType != null && sApType.Length > 0 && sApType != " ")
            {
                bHaveAccesRight = CurrentUser.HaveAccRight(
                    "CDR/Project/Application Types/" + sApType + "/Application/Start Application/Start Application");
            }

            // The type is validated without updating the project's type key; empty, expired and
            // valid are filled from the project's own application type, not from sApType.
            validateResult = ValidateApplicationType(false, ref bIsValid, ref bIsExpired, ref bIsEmpty);

            // Messages follow a fixed priority: a valid, unexpired type the user cannot use gives
            // the access message first, then expiry, then invalidity; an empty type is reported as
            // valid and gets no message.
            if (!bIsEmpty && !bIsExpired && bIsValid != false && !bHaveAccesRight)
            {
                validateResult = LoadLocalString(ref sMessage, "NoAccessAPType");
                if (validateResult.IsNoDataFound)
                {
                    sMessage = "User does not have access rights to this application type.";
                }
            }
            else if (!bIsEmpty && bIsExpired != false && bIsValid != false)
            {
                // For example a type that loads with a past expire date has bIsValid and
                // bIsExpired true and gets the expired message, whatever the access right.
                validateResult = LoadLocalString(ref sMessage, "ExpiredApplType");
                if (validateResult.IsNoDataFound)
                {
                    sMessage = "Application type has expired";
                }
            }
            else if (!bIsValid)
            {
                // Reached when the type could not be loaded or its key was 1 or less.
                validateResult = LoadLocalString(ref sMessage, "InvalidApplType");
                if (validateResult.IsNoDataFound)
                {
                    sMessage = "Invalid application type";
                }
            }

            // Callers read the outcome from the ref flags and sMessage; the returned Result is the
            // initial success value.
            return oResult;
        }

        /// <summary>
        /// ValidateApplicationType
        /// </summary>
        /// <param name="bUpdateTypeKey"></param>
        /// <param name="bIsValid"></param>
        /// <param name="bIsExpired"></param>
        /// <param name="bIsEmpty"></param>
        /// <returns>Result</returns>
        private Result ValidateApplicationType(bool bUpdateTypeKey, ref bool bIsValid, ref bool bIsExpired, ref bool bIsEmpty)
        {
            Result result = Result.Success;
            IProjectApplication oProj = (IProjectApplication)this.CompList.GetByID(m_CDRProject);

            bIsExpired = false;
            bIsValid = false;
            // Empty is assumed until a type code is found, so a missing project reports empty, not
            // valid.
            bIsEmpty = true;

            if (oProj != null)
            {
                // A blank or single-space type code is accepted as valid and empty, and nothing is
                // loaded.
                if (oProj.ApplicationType.ApplicationType.Length <= 0 || oProj.ApplicationType.ApplicationType == " ")
                {
                    bIsValid = true;
                    return result;
                }
                bIsEmpty = false;

                IApplicationType oAType = (IApplicationType)ServerApplication.NewComponent("Welririx.CDR.Project.ApplicationType", null, base.CurrentUser);
                if (oAType != null)
                {
                    oAType.ApplicationType = oProj.ApplicationType.ApplicationType;

                    result = oAType.LoadByID();

                    // Valid only when the load succeeded, found data and produced a key above 1;
                    // otherwise bIsValid stays false.
                    if (!(result.HasFailed) && result.IsSuccess && (result.Code != Result.NoDataFound.Code) && oAType.ApplicationTypeKey > 1)
                    {
                        DateTime exDate = oAType.ExpireDate;
                        DateTime sysDate = DateTime.Now;

                        // Same expiry rule as ValidatePageControls: an empty expire date never
                        // expires, and the expire date itself already counts as expired.
                        if ((!(Component.IsEmptyValue(exDate.Date)) && (sysDate.Date >= exDate.Date)))
                        {
                            bIsExpired = true;
                        }

                        // The key is copied to the project only when the caller asks for it and
                        // the type proved loadable.
                        if (bUpdateTypeKey) oProj.ApplicationType.ApplicationTypeKey = oAType.ApplicationTypeKey;

                        // An expired type is still reported as valid, with bIsExpired set
                        // alongside it.
                        bIsValid = true;
                    }
                }
            }
            return result;
        }
        #region DETAILTAB
        /// <summary>
        /// OnProjSaveYesNoSelect
        /// </summary>
        /// <param name="args"></param>
        /// <returns></returns>
        public Result OnProjSaveYesNoSelect(params object[] args)
        {
            Result result = Result.Success;

            return result;
        }
        #endregion
    }
}
