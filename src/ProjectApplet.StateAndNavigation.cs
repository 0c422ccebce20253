/*
 * Sets up and carries the working state of the project application start screen. SetDefaultValues
 * resets the session's state values and refills CompList with new project, applicant, primary
 * applicant, plan copy, linked application and template setup components. InitView then copies
 * fields, plan copies, sites, details, applicants and attachments from an existing application
 * into the project stored under m_CDRProject, and pushes the start page onto the navigation stack.
 * That stack, saved under m_PAGENAV, backs GetCurrentPage, AddCurrentPage and GetPreviousPage.
 * Continue acts on whichever popup returned and on ValidationType. CleanUpStateSettings clears the
 * state keys these methods share.
 */
using System;
using System.Web;
using System.Collections;
using Welririx.CDR;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Controls;
using Welririx.Core.Messages;
using Welririx.Core.Common;
using Welririx.Core.Data;
using Welririx.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Cookie;
using Welririx.UI.Web.Controls;
using Welririx.UI.WebControlBase;
using Welririx.Portlet.Web;
using Welririx.CDR.ResourceStringsHelper;

namespace Welririx.CDR.Project
{
    public partial class ProjectApplet : CDRStartApplicationAppletBase, ILocationBasedStartProcess
    {
        #region **Methods**
        #region "Applet Initialization"
        /// <summary>
        /// Fills the stub project from copyApp. It reads the project and the plan copy collection
        /// from CompList, so SetDefaultValues must have filled CompList first. When nothing is
        /// stored under m_CDRProject, every copy step is skipped. Most step results are added to
        /// rResult with +=, so one failure marks the whole result but later steps still run. A few
        /// calls assign rResult outright instead.
        /// </summary>
        public Result InitView(bool isPopup, IProjectApplication copyApp, IApplicationDetailCollection copiedDetails, int nEstimateKey, Welririx.CDR.IPlanCopyCollection objCopiedPlanCopies)
        {
            Result rResult = Result.Success;
            IsPopup = isPopup;
            // DATAMINERFLAG starts false here, just as Continue resets it when the primary site
            // changes.
            SaveStateValue(DATAMINERFLAG, false);

            // A new TabPageState replaces any tab state left over from an earlier run of the
            // applet.
            TabPageState tabPageState = new TabPageState();
            SaveStateValue("TabPageState", tabPageState);

            // Existing project application above Stubbed project application
            IProjectApplication objProjAPL = (IProjectApplication)CompList.GetByID(m_CDRProject);

            if (objProjAPL != null)
            {
                // Plan copies are copied only when both the stored collection and
                // objCopiedPlanCopies are non-null. If either is null, the loop is skipped.
                IPlanCopyCollection colCopiedPlanCopies = (IPlanCopyCollection)CompList.GetByID(m_COMPID_PLANCOPIES);

                if (colCopiedPlanCopies != null && objCopiedPlanCopies != null)
                {
                    foreach (IPlanCopy objPlanCopyOrg in objCopiedPlanCopies)
                    {
                        // Each source plan copy gets a new component. The outer copy and its
                        // CommonPlanCopy are copied by separate CopyFrom calls.
                        IPlanCopy objPlanCopyDest = (IPlanCopy)NewComponent("Welririx.CDR.PlanCopy");

                        rResult += objPlanCopyDest.CopyFrom(objPlanCopyOrg);
                        rResult += objPlanCopyDest.CommonPlanCopy.CopyFrom(objPlanCopyOrg.CommonPlanCopy);
                        // The status time is set to the moment of copying and is not taken from
                        // the source.
                        objPlanCopyDest.CommonPlanCopy.CopyStatusDateTime = DateTime.Now;
                        
                        // The location time is set only when the copied current location code is
                        // not blank. For example, a code of "  " trims to empty, so the time
                        // copied from the source is left as it is.
                        if (objPlanCopyDest.CommonPlanCopy.CurrentLocation.Code.Trim() != "")
                        {
                            objPlanCopyDest.CommonPlanCopy.CurrentLocationDateTime = DateTime.Now;
                        }
                        
                        // Both keys are reset to 0, so the new plan copies keep none of the
                        // source's key values.
                        objPlanCopyDest.PlanCopyKey = 0;
                        objPlanCopyDest.CommonPlanCopy.CommonPlanCopyKey = 0;

                        rResult += colCopiedPlanCopies.Add(objPlanCopyDest);
                    }
                }

                // Copy the required fields required on the search screen only.
                if (copyApp.AssociatedPlanningApplications != null &&
                copyApp.AssociatedPlanningApplications.Count > 0)
                {
                    // Planning application links are copied only when copyApp has at least one.
                    rResult += objProjAPL.AssociatedPlanningApplications.CopyFrom(copyApp.AssociatedPlanningApplications);
                }

                // The field copy runs only if every step so far succeeded. Otherwise the stub
                // keeps the values SetDefaultValues gave it.
                if (rResult.IsSuccess)
                {
                    objProjAPL.ApplicationType = copyApp.ApplicationType;
                    objProjAPL.Address = copyApp.Address;
                    objProjAPL.Parcel = copyApp.Parcel;
                    objProjAPL.Property = copyApp.Property;

                    // Asset, floor, room and linear measurements are copied only when HasAsset is
                    // set. Without it, these fields keep the stub's values.
                    if (HasAsset)
                    {
                        objProjAPL.Asset = copyApp.Asset;
                        objProjAPL.BuildingFloor.FloorDetailKey = copyApp.BuildingFloor.FloorDetailKey;
                        objProjAPL.BuildingRoom.RoomDetailKey = copyApp.BuildingRoom.RoomDetailKey;
                        objProjAPL.LinearFromFeet = copyApp.LinearFromFeet;
                        objProjAPL.LinearFromMeters = copyApp.LinearFromMeters;
                        objProjAPL.LinearToFeet = copyApp.LinearToFeet;
                        objProjAPL.LinearToMeters = copyApp.LinearToMeters;
                    }
                    objProjAPL.GroupKey = copyApp.GroupKey;
                    objProjAPL.PropertyConveyance = copyApp.PropertyConveyance;
                    objProjAPL.PropertyEquipment = copyApp.PropertyEquipment;
                    objProjAPL.PropertyFacade = copyApp.PropertyFacade;
                    objProjAPL.PropertyMaterial = copyApp.PropertyMaterial;
                    objProjAPL.PropertyOccupancyKey = copyApp.PropertyOccupancyKey;
                    objProjAPL.PropertyVessel = copyApp.PropertyVessel;
                    objProjAPL.WorkType = copyApp.WorkType;
                    objProjAPL.OccupancyType = copyApp.OccupancyType;
                    objProjAPL.Priority = copyApp.Priority;
                    objProjAPL.BuildingArea = copyApp.BuildingArea;
                    objProjAPL.NumberOfPages = copyApp.NumberOfPages;
                    objProjAPL.NumberOfProjects = copyApp.NumberOfProjects;
                    objProjAPL.DeclaredValuation = copyApp.DeclaredValuation;
                    objProjAPL.CalculatedValuation = copyApp.CalculatedValuation;
                    objProjAPL.Comments = copyApp.Comments;
                    objProjAPL.Location = copyApp.Location;
                    objProjAPL.ProjectPhaseName = copyApp.ProjectPhaseName; 
                    objProjAPL.PhaseNumber = copyApp.PhaseNumber;
                    objProjAPL.AreaSizeUnitOfMeasure = copyApp.AreaSizeUnitOfMeasure;
                    objProjAPL.ProjectSizeDescription = copyApp.ProjectSizeDescription;
                    objProjAPL.ProposedStartDate = copyApp.ProposedStartDate;
                    objProjAPL.ProposedStopDate = copyApp.ProposedStopDate;

                    objProjAPL.SubDivision = copyApp.SubDivision;
                    // The key is saved whatever its value, while SetDefaultValues stores 1. Only
                    // keys above 1 load an estimation: 1 leaves EstimationName empty, and 7 loads
                    // estimation 7.
                    SaveStateValue("EstimationKey", nEstimateKey);
                    if (nEstimateKey > 1)
                    {
                        IEstimatedValuation objEstimation = (IEstimatedValuation)ServerApplication.NewComponent("Welririx.CDR.Project.EstimatedValuation", null, this.CurrentUser);
                        if (objEstimation != null)
                        {
                            objEstimation.EstimatedValuationKey = nEstimateKey;
                            // rResult is assigned here, not added to. Estimation details are
                            // copied onto the project only when the load succeeds and finds data.
                            rResult = objEstimation.LoadByKey();
                            if ((rResult.IsSuccess) && (!rResult.IsNoDataFound))
                            {
                                objEstimation.CopyEstimatedValuationDetails(objProjAPL);
                            }
                            
                            // The name and the ValuationCopied flag are saved whenever the
                            // component was created, even if the load found nothing.
                            SaveStateValue("EstimationName", objEstimation.Name);
                            SaveStateValue("ValuationCopied", true);
                        }
                        else
                        {
                            SaveStateValue("EstimationName", "");
                        }
                    }
                    else
                    {
                        SaveStateValue("EstimationName", "");
                    }

                    // Copied sites get new keys numbered from 1 in copy order; three copied sites
                    // get keys 1, 2 and 3. Skipped sites use up no key.
                    int nLocationKey = 1;

                    foreach (IAssociatedProperty objAssocProp in copyApp.AssociatedProperties)
                    {
                        IAssociatedProperty objNewAssocProp = (IAssociatedProperty)
                        NewComponent("Welririx.CDR.Project.AssociatedProperty");

                        // Linked location sites are not copied in this loop. FillLinkedProperties
                        // runs after it.
                        if ((objNewAssocProp != null) && (!objAssocProp.isLinkedLocation))
                        {
                            // Asset type sites are dropped when HasAsset is false. Sites of every
                            // other type are copied.
                            bool bAdd = (!HasAsset && objAssocProp.Type == ApplicationSiteOption.Asset) ? false : true;
                            if(bAdd)
                            {
                                objNewAssocProp.Address = objAssocProp.Address;
                                objNewAssocProp.Property = objAssocProp.Property;
                                objNewAssocProp.Parcel = objAssocProp.Parcel;
                                objNewAssocProp.Asset = objAssocProp.Asset;
                                objNewAssocProp.BuildingFloor.FloorDetailKey = objAssocProp.BuildingFloor.FloorDetailKey;
                                objNewAssocProp.BuildingRoom.RoomDetailKey = objAssocProp.BuildingRoom.RoomDetailKey;
                                objNewAssocProp.LinearFromFeet = objAssocProp.LinearFromFeet;
                                objNewAssocProp.LinearFromMeters = objAssocProp.LinearFromMeters;
                                objNewAssocProp.LinearToFeet = objAssocProp.LinearToFeet;
                                objNewAssocProp.LinearToMeters = objAssocProp.LinearToMeters;
                                objNewAssocProp.SiteRelationship.Code = objAssocProp.SiteRelationship.Code;
                                objNewAssocProp.SiteStatus.Code = objAssocProp.SiteStatus.Code;
                                objNewAssocProp.StartDateTime = objAssocProp.StartDateTime;
                                objNewAssocProp.EndDateTime = objAssocProp.EndDateTime;
                                objNewAssocProp.Comments = objAssocProp.Comments;
                                objNewAssocProp.Type = objAssocProp.Type;
                                objNewAssocProp.isLinkedLocation = objAssocProp.isLinkedLocation;
                                // The post-increment assigns the current counter value and then
                                // advances it for the next copied site.
                                objNewAssocProp.AssociatedPropertyKey = nLocationKey++;

                                // ADD THIS ASSOCIATED PROPERTY TO THE PROJECT'S ASSOCIATED PROPERTIES COLLECTION
                                objProjAPL.AssociatedProperties.Add(objNewAssocProp);
                            }
                        }
                    }

                    // This runs after the loop, so it sees the sites that were just added.
                    rResult += objProjAPL.FillLinkedProperties();

                    // BUG[4888] FIX: Empty the Details collections
                    objProjAPL.Details.Clear();

                    // IF NO DETAILS WERE COPIED, ADD THE START APPLICATION DETAILS AT THIS POINT
                    if (copiedDetails != null && copiedDetails.Count > 0)
                    {
                        // Details were emptied just above. The project therefore ends up with
                        // exactly the copied details or, when none were passed, with the start
                        // application details if HasStartDetails allows them.
                        foreach (IApplicationDetail appDetail in copiedDetails)
                        {
                            objProjAPL.Details.Add(appDetail);
                        }
                    }
                    else
                    {
                        if (HasStartDetails(objProjAPL))
                        {
                            rResult = objProjAPL.AddStartApplicationDetails();
                        }
                    }

                    //Bug 6119520 Fix
                    foreach (IApplicant objApplCopy in copyApp.Applicants)
                    {
                        // Each applicant is copied into a new component by CopyFrom, with false as
                        // its second argument, and appended to the project's applicants.
                        IApplicant objNewApplicant = NewComponent<IApplicant>();
                        if (objNewApplicant != null)
                        {
                            objNewApplicant.CopyFrom(objApplCopy, false);
                            objProjAPL.Applicants.Add(objNewApplicant);
                        }
                    }

                    Welririx.CDR.ICommonApplicant objApplicant = null;
                    // Once a primary applicant is found, the entry under m_COMPID_PRIMARYAPPLICANT
                    // is removed and the found applicant is added under the same ID.
                    rResult += objProjAPL.GetPrimaryApplicant(ref objApplicant);
                    if (objApplicant != null)
                    {
                        CompList.RemoveByID(m_COMPID_PRIMARYAPPLICANT);
                        CompList.Add(objApplicant, m_COMPID_PRIMARYAPPLICANT);
                    }

                    // Each new attachment component receives only the source attachment's ID and
                    // key.
                    foreach (IApplicationAttachment objNewAttachment in copyApp.Application.ApplicationAttachments)
                    {
                        IApplicationAttachment objAttachment = (IApplicationAttachment)NewComponent("Welririx.CDR.ApplicationAttachment");
                        if (objAttachment != null)
                        {
                            objAttachment.Attachment.AttachmentID = objNewAttachment.Attachment.AttachmentID;
                            objAttachment.Attachment.AttachmentKey = objNewAttachment.Attachment.AttachmentKey;
                            objProjAPL.Application.ApplicationAttachments.Add(objAttachment);
                        }
                    }
                }
            }

            // These final steps run even when no project was found or a copy step failed.
            rResult += SetInitPrimarySite(copyApp);

            // The start page becomes the view and is pushed onto the navigation stack, so
            // GetCurrentPage returns it next.
            rResult += SetViewPage(PagePath + "/StartProjectApplication.aspx");
            AddCurrentPage("StartProjectApplication.aspx");

            // APType takes the project's application type, which was copied from copyApp when the
            // copy steps succeeded.
            APType = objProjAPL.ApplicationType.ApplicationType;
            return rResult;
        }

        /// <summary>
        /// Resets the applet to a new, empty project session. CompList.Clear runs before the
        /// component checks, so each later GetByID test finds nothing and a new component is
        /// created for every ID. The base defaults are applied first.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            Result rResult = Result.Success;

            rResult += base.SetDefaultValues();
            // MainComponent and PrimaryApplicantId point the base applet at the project and
            // primary applicant IDs that are filled below.
            MainComponent = m_CDRProject;                                             // CDRApplet
            ApplicantsGrid = "gProjApplicantGrid";
            PrimaryApplicantId = m_COMPID_PRIMARYAPPLICANT;                         // CDRApplet
            ValidationType = "";

            TabPageState tabPageState = new TabPageState();
            SaveStateValue("TabPageState", tabPageState);

            this.SaveStateValue("LastAPType", string.Empty);
            BulkAddGridFlag = false;

            SaveStateValue("CurrentAPType", "");

            // EstimationKey starts at 1, which InitView treats as no estimation to load.
            SaveStateValue("EstimationKey", 1);
            SaveStateValue("ValuationCopied", false);
            // htPropKeys, isGroup and the group add pending flag all start cleared for the new
            // session.
            SaveStateValue("htPropKeys", null);
            SaveStateValue("isGroup", false);

            GroupAddPending = false;

            // A new, empty navigation stack is stored, so page history starts over with each
            // reset.
            Stack stkPageNav = new Stack();

            if (stkPageNav != null)
            {
                SaveStateValue(m_PAGENAV, stkPageNav);
            }

            CompList.Clear();

            if (CompList.GetByID(m_CDRProject) == null)                             // CDRApplet
            {
                // Creating a new Project application
                IProjectApplication objProjAPL = (IProjectApplication)ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", CurrentUser);      // CDRApplet

                if (objProjAPL != null)
                {
                    objProjAPL.ProcessCollectionsRecursively = true;
                    objProjAPL.Application.ProcessCollectionsRecursively = true;
                    objProjAPL.AutoLoad = false;
                    objProjAPL.Applicants.AutoPage = false;
                    objProjAPL.OtherApplicants.AutoPage = false;
                    // Bug Fix: 6004466
                    objProjAPL.ProjectApplicationKey = 1;  
                    // Adding the new Project application
                    CompList.Add(objProjAPL, m_CDRProject);                            // CDRApplet
                }
            }

            // The applicant under m_APProjAPL is kept separate from the primary applicant created
            // next. Both have AutoLoad switched off.
            if(CompList.GetByID(m_APProjAPL) == null)
            {
                IApplicant objApplicant = (IApplicant)ServerApplication.NewComponent("Welririx.CDR.Project.Applicant", CurrentUser);
               
                if(objApplicant != null)
                {
                    objApplicant.AutoLoad = false;
                    CompList.Add(objApplicant, m_APProjAPL);
                }
            }
            if (CompList.GetByID(m_COMPID_PRIMARYAPPLICANT) == null)
            {
                // Creating a new primary applicant
                IApplicant objApplicant = (IApplicant)ServerApplication.NewComponent("Welririx.CDR.Project.Applicant", CurrentUser);      // CDRApplet

                if (objApplicant != null)
                {
                    objApplicant.AutoLoad = false;
                    objApplicant.ApplicantType = ProjectApplicantType.Primary;

                    // The primary applicant is tied to the project stored under m_CDRProject, so
                    // the project must be created before it.
                    objApplicant.ProjectApplication = CompList.GetById<IProjectApplication>(m_CDRProject);    // CDRApplet

                    // Adding the new primary applicant
                    CompList.Add(objApplicant, m_COMPID_PRIMARYAPPLICANT);                            // CDRApplet
                }
            }

            // One plan copy collection and one single plan copy are stored under separate IDs.
            // InitView adds copied plan copies to the collection.
            if (CompList.GetByID(m_COMPID_PLANCOPIES) == null)                             // CDRApplet
            {
                IPlanCopyCollection objPlanCopies = (IPlanCopyCollection)ServerApplication.NewComponent("Welririx.CDR.PlanCopyCollection", CurrentUser);      // CDRApplet

                if (objPlanCopies != null)
                {
                    // Adding the new plan copy collection
                    CompList.Add(objPlanCopies, m_COMPID_PLANCOPIES);                            // CDRApplet
                }
            }

            if (CompList.GetByID(m_COMPID_PLANCOPY) == null)                             // CDRApplet
            {
                IPlanCopy objPlanCopy = (IPlanCopy)ServerApplication.NewComponent("Welririx.CDR.PlanCopy", CurrentUser);      // CDRApplet

                if (objPlanCopy != null)
                {
                    // Adding the new plan copy
                    CompList.Add(objPlanCopy, m_COMPID_PLANCOPY);                            // CDRApplet
                }
            }

            // The linked application collection is created through this applet's NewComponent, not
            // through ServerApplication.
            if (CompList.GetByID(m_LINKEDAPPS) == null)
            {
                IApplicationRelatedLinkCollection _LinkedApplications = (IApplicationRelatedLinkCollection)NewComponent("Welririx.CDR.ApplicationRelatedLinkCollection");
                if (_LinkedApplications != null)
                {
                    CompList.Add(_LinkedApplications, m_LINKEDAPPS);
                }
            }

            //Multiple Templates - 7718072 Changes
            ITemplateSetup _templateSetup = (ITemplateSetup)ServerApplication.NewComponent("Welririx.CDR.TemplateSetup", null, this.CurrentUser);

            // The template setup is loaded with the PRG product family as its primary key and
            // stored under m_TEMPLATESETUP.
            if (_templateSetup != null)
            {
                _templateSetup.PrimaryKey = CDRProductFamily.PRG;
                _templateSetup.LoadByKey();
                CompList.Add(_templateSetup, m_TEMPLATESETUP);
            }
            //Multiple Templates - 7718072 Changes

            return rResult;
        }
         /// <summary>
         /// Adds nothing to the base class's state retrieval and returns its result.
         /// </summary>
         protected override Result RetrieveStateSettings()
        {
            Result rResult = Result.Success;
             
            rResult = base.RetrieveStateSettings();

            return rResult;
        }
        #endregion

        #region "Applet State Handling"
        /// <summary>
        /// Adds nothing of its own to the base class's save.
        /// </summary>
        protected override void SaveStateSettings(bool final)
        {
            // DO NOT SAVE ANYTHING HERE RELATED TO PROCESSING GRIDS WITH DELETE KEYS,
            // THIS COMES AFTER IN PROCESS POST DATA

            // call base class
            base.SaveStateSettings(final);

        }

        /// <summary>
        /// Clears every state key this applet uses, after the base cleanup has run. This includes
        /// the navigation stack, DATAMINERFLAG, the site and tab keys and the estimation keys. Any
        /// new state key used elsewhere in the applet needs a matching ClearStateValue here, or it
        /// will outlive the cleanup.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

            ClearStateValue("IsDetailTabClicked");
            ClearStateValue("SiteTabDecorator");
            ClearStateValue("ContactTabDecorator");
            ClearStateValue("TabPageState");
            ClearStateValue("PrimarySiteKey");
            ClearStateValue("LastSiteKey");
            ClearStateValue("NextTab");
            ClearStateValue("ValidateType");
            ClearStateValue("LastEnteredSite");
            ClearStateValue("LastAPType");
            ClearStateValue("TabPageState");
            ClearStateValue(DATAMINERFLAG);
            ClearStateValue("Applicant_Options");
            ClearStateValue(m_PAGENAV);
            ClearStateValue("CurrentSwap");
            ClearStateValue("EstimationKey");
            ClearStateValue("ValuationCopied");
            ClearStateValue("PrimarySite");
            ClearStateValue("APType");
            ClearStateValue("PropertyDetailKey");
            ClearStateValue("PropertyDetailID");
            ClearStateValue("PropertyDetailType");
            ClearStateValue("CurrentMode");
            ClearStateValue("DetailCollection");
            ClearStateValue("CurrentAPType");
            ClearStateValue("iAddressKey");
            ClearStateValue("sParcelID");
            ClearStateValue("sPropertyID");
            ClearStateValue("EstimationName");
            ClearStateValue("EditPlanCopyPage");
            ClearStateValue("htPropKeys");
            ClearStateValue("isGroup");
            ClearStateValue("groupAddPending");

            //Bug 6997161
            ClearStateValue("PrimarySiteRequired");
            ClearStateValue("PrimarySiteNoShow");
            ClearStateValue("AssocSitesRequired");
            ClearStateValue("AssocSitesDisplayOnly");
            ClearStateValue("ApplicantRequired");
            ClearStateValue(m_BULKADDGRIDFLAG);
            ClearStateValue("CurrentPrimarySwap");
            ClearStateValue("ApplicantConstraint");
            ClearStateValue(m_CurrentTab);
            ClearStateValue("IsPopup");
            ClearStateValue("HasAsset");
            ClearStateValue("Param");

            // The popup source is kept in VContext.Session rather than in the applet's state
            // values, so it is removed separately.
            VContext.Session.Remove(SessionPopupSource);
        }
        #endregion

        #region"applicationNavigation"
        /// <summary>
        /// Returns the top of the navigation stack without removing it. Returns an empty string
        /// when the stack is missing or empty.
        /// </summary>
        private string GetCurrentPage()
        {
            string sCurrentPageURL = "";

            Stack stkPageNav = (Stack)GetStateValue(m_PAGENAV);

            if (stkPageNav != null && stkPageNav.Count > 0)
            {
                sCurrentPageURL = (string)stkPageNav.Peek();
            }
            return sCurrentPageURL;
        }

        /// <summary>
        /// Pushes a page name onto the stack. If no stack has been saved, for example before
        /// SetDefaultValues has run, nothing is recorded.
        /// </summary>
        private void AddCurrentPage(string sCurrentPageUrl)
        {
            Stack stkPageNav = (Stack)GetStateValue(m_PAGENAV);

            if (stkPageNav != null)
            {
                stkPageNav.Push(sCurrentPageUrl);
            }
        }

        /// <summary>
        /// Drops the current page and returns the one beneath it, which stays on top of the stack.
        /// With fewer than two entries nothing is popped and an empty string is returned. A stack
        /// holding only StartProjectApplication.aspx is left as it is.
        /// </summary>
        private string GetPreviousPage()
        {
            string sPreviousPageURL = "";

            Stack stkPageNav = (Stack)GetStateValue(m_PAGENAV);

            if (stkPageNav != null && stkPageNav.Count > 1)
            {
                stkPageNav.Pop();
                sPreviousPageURL = (string)stkPageNav.Peek();
            }

            return sPreviousPageURL;
        }
        #endregion

        #region **Sections**

        #region "Utility Functions"

        /// <summary>
        /// Empties the project, the m_APProjAPL applicant and the primary applicant in place,
        /// leaving them in CompList. After its Clear, the primary applicant's type is set to
        /// Primary again.
        /// </summary>
        private void ClearAllComponents()
        {
            IProjectApplication objProjApl = (IProjectApplication)CompList.GetByID(m_CDRProject);
            IApplicant objApplicant = (IApplicant)CompList.GetByID(m_APProjAPL);
            IApplicant objPrimaryApplicant = (IApplicant)CompList.GetByID(m_COMPID_PRIMARYAPPLICANT);
            if (objProjApl != null)
            {
                objProjApl.Clear();
            }
            if (objApplicant != null)
            {
                objApplicant.Clear();
            }
            if (objPrimaryApplicant != null)
            {
                objPrimaryApplicant.Clear();
                objPrimaryApplicant.ApplicantType = ProjectApplicantType.Primary;
            }
        }

        /// <summary>
        /// Runs when control comes back from a popup. The source applet ID chooses the follow-up:
        /// an address popup updates the primary site key, and a contact popup sets the primary
        /// applicant. ValidationType then chooses which action to resume.
        /// </summary>
        public Result Continue()
        {
            Result rResult = Result.Success;
            //Set the Primary site only after address window is loaded
            if (VContext.SourceID.Contains("Welririx.Property.AddressFullApplet"))
            {
                int iAddressKey = 1;
                rResult = GetPrimaryKey("Welririx.Property.AddressFullApplet", out iAddressKey);

                // The key joins PrimarySite, an underscore and the address key. If PrimarySite is
                // X and the address key is 42, the key is X_42.
                PrimarySiteKey = PrimarySite + "_" + iAddressKey.ToString(); ;
                // IF PRIMARY SITE CHANGED, RESET DATAMINERFLAG TO FALSE!!!
                // DONT WANT TO USE THE WRONG PRIMARY SITE IN POST-INITIAL REVIEW STEPS
                if (PrimarySiteKey != LastSiteKey)
                {
                    SaveStateValue(DATAMINERFLAG, false);
                    LastSiteKey = PrimarySiteKey;
                }
                rResult += OnAddressPopupClosed(iAddressKey);
            }
            else if (VContext.SourceID.Contains("Welririx.Resources.ContactControlApplet"))
            {
                // After the primary applicant is set, MakeKey is called. rResult holds only the
                // SetPrimaryApplicant outcome.
                rResult = SetPrimaryApplicant();
                MakeKey();
            }
            // TypeChange, an empty ValidationType and any unlisted value do nothing more.
            switch (ValidationType)
            {
                case "TypeChange":
                    break;
                case "Save":
                    // call on save event
                    rResult += CallEventProc(VContext, "OnSaveClick", null, null);
                    break;
                case "Tab":     // going to a tab with the defaulted tab page
                    // SetCurrentTab receives the tpApplInfo tab page and the saved NextTab.
                    rResult += SetCurrentTab("tpApplInfo", NextTab);
                    break;
                case "AddAssocProp":
                    rResult += OnAssocPropAdd();
                    break;
                case "ChangeAssocProp":
                    rResult += OnAssocPropChange(Param);
                    break;
            }
            return rResult;
        }

        public Result RefreshAssocPropGrid()
        {
            // The NoDataFound start value is always replaced by the result of LoadSitesGrids.
            Result rResult = Result.NoDataFound;
            rResult = LoadSitesGrids();
            return rResult;
        }
        #endregion
        
        /// <summary>
        /// Fills the project's associated properties only after child applet validation passes.
        /// CHECKCONTINUECAMEFROM names this method as the caller during validation and is cleared
        /// only when validation succeeds, so it stays set after a failure.
        /// </summary>
        public Result OnFillAssociatedProperties()
        {
            Result rResult = Result.Success;

            // DO CHILD APPLET VALIDATION
            SaveStateValue("CHECKCONTINUECAMEFROM", "OnFillAssociatedProperties");
            rResult = ValidateChildApplets();

            // The fill runs only when validation reports no error severity and success.
            if (rResult.Severity != ResultSeverity.Error && rResult.IsSuccess)
            {
                ClearStateValue("CHECKCONTINUECAMEFROM");
                IProjectApplication objProjAPL = (IProjectApplication)CompList.GetByID(m_CDRProject);
                if (objProjAPL != null)
                {
                    objProjAPL.AssociatedProperties.AutoLoad = false;
                    objProjAPL.ProcessCollectionsRecursively = true;

                    if (rResult.IsSuccess)
                    {
                        rResult = objProjAPL.FillAssociatedProperties();
                    }
                }

                // On success the sites grids are reloaded. Other failures are returned unchanged,
                // and the grid is not refreshed.
                if (rResult.IsSuccess)
                {
                    RefreshAssocPropGrid();
                }
                else if (rResult.Description.Equals("No primary sites found. Unable to load associated properties.") || rResult.Description.Equals("More than one primary site found. Unable to load associated properties."))
                {
                    // The two known messages about zero primary sites or several primary sites are
                    // shown to the user and then turned into success, so the caller does not see
                    // them as errors.
                    OpenMessageBox(rResult.Description);
                    rResult = Result.Success;
                }
            }

            return rResult;
        }

        /// <summary>
        /// Removes the rows marked as deleted in the grAssocProp grid. For a loaded project, each
        /// key is deleted through its own component and the collection is reloaded by project key
        /// after each successful delete. For a project not yet loaded, the keys are only removed
        /// from the in-memory collection. rResult holds the outcome of the last delete, and the
        /// grid is refreshed on every path.
        /// </summary>
        public Result OnAssocPropDelete()
        {
            Result rResult = Result.Success;

            IProjectApplication objProjAPL = (IProjectApplication)CompList.GetByID(m_CDRProject);
            if (objProjAPL != null)
            {
                GridState grdState = (GridState)GetControlValue(GetDecoratedName("grAssocProp"));

                if (grdState != null)
                {
                    // CheckInDatabase runs before IsLoaded is read, and IsLoaded decides which
                    // delete path runs.
                    objProjAPL.CheckInDatabase();
                    bool bLoaded;
                    if (objProjAPL.IsLoaded)
                    {
                        bLoaded = true;
                    }
                    else
                    {
                        bLoaded = false;
                    }

                    if (bLoaded)
                    {
                        IAssociatedProperty objAssocProp;
                        foreach (int key in grdState.DeletedKeys)
                        {
                            objAssocProp = (IAssociatedProperty)NewComponent("Welririx.CDR.Project.AssociatedProperty");
                            objAssocProp.AssociatedPropertyKey = key;

                            rResult = objAssocProp.DeleteAssociatedProperty();

                            if (rResult.IsSuccess)
                            {
                                // The collection is cleared and reloaded after each successful
                                // delete, so it matches the rows that remain at that point.
                                objProjAPL.AssociatedProperties.Clear();
                                objProjAPL.AssociatedProperties.ProjectApplication = objProjAPL.ProjectApplicationKey;
                                objProjAPL.AssociatedProperties.Load();
                            }
                        }
                    }
                    else //Case where comp has not loaded before
                    {
                        // When the project is not loaded, the rows exist only in memory, so
                        // removing each key from the collection is the whole delete.
                        foreach (int key in grdState.DeletedKeys)
                        {
                            objProjAPL.AssociatedProperties.RemoveByKey(key);
                        }
                    }
                }
                else
                {
                    OpenMessageBox("Could not get GridState.");
                }
            }
            else
            {
                OpenMessageBox("Could not get Project Application from CompList.");
            }

            // The grid is refreshed even after a message box reports a missing grid state or
            // project.
            RefreshAssocPropGrid();

            return rResult;
        }
        #endregion

        #endregion

    }
} 
