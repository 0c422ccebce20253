/*
 * Partial members of the project application viewer applet that refresh and write the event log,
 * open the building popup, editor and child applet, and set per-user access on the viewer's tabs
 * and grids. Most methods first fetch the current application from CompList by m_APPL, so they
 * depend on that entry being loaded before they run. The SetAccessOn methods take the
 * application's type name and status code and ask CurrentUser about two rights for each action:
 * one under the application type and one under the status code. They then set CanAdd, CanEdit,
 * CanDelete or Visible on grids, show or hide outer panels, disable hyperlinks, or set the
 * InfoViewer attribute on links to a handler name or to an empty string. SetAccessOnNextPrevious
 * reruns each tab's rule and then restores the selected tab.
 */
using System;
using System.Collections;
using System.Web;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Logging;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.CDR;

namespace Welririx.CDR.Project
{
    public partial class ProjApplicationViewerApplet : ApplicationViewerBaseApplet
    {
        /// <summary>
        /// Reloads the current application, refreshes the event log grid and then reloads the
        /// viewer, stopping at the first step that fails. The params array is not read, so any
        /// arguments are ignored. If the application is missing from CompList or no grid state is
        /// found, it returns Success without doing anything.
        /// </summary>
        public Result UpdateEventLogGrid(params object[] obj)
        {
            Welririx.Core.Result lResult = Welririx.Core.Result.Success;
            IProjectApplication lApplication = (IProjectApplication)CompList.GetByID(m_APPL);
            if (lApplication != null)
            {
                // The combined result is tested after each step, so a failed load skips both the
                // grid refresh and the reload.
                lResult += lApplication.LoadByKey();
                if (lResult.IsSuccess)
                {
                    // The grid state is found by a partial name match on "gEventLog", so the name
                    // must stay unique among the applet's control values.
                    GridState lState = (GridState)GetControlValueContaining("gEventLog");
                    if (lState != null)
                    {
                        // The refresh must come after LoadByKey so that the grid reads the freshly
                        // loaded log entries. Its argument is passed as true.
                        lResult += lState.Refresh(true);
                        if (lResult.IsSuccess)
                        {
                            lResult += ReloadApplication();
                        }
                    }
                }
            }
            return lResult;
        }
        /// <summary>
        /// Links the log entry to the given application by copying its key onto the log's
        /// ProjectApplication, then saves the log as a new entry. The link must be set before
        /// AddLog so the stored entry carries the key.
        /// </summary>
        public Result AddEventLog(ILog eventlog, IProjectApplication app)
        {
            Result result = Result.Success;
            eventlog.ProjectApplication.ProjectApplicationKey = app.ProjectApplicationKey;
            result += eventlog.AddLog();
            return result;
        }

        /// <summary>
        /// Saves changes to an existing log entry. Unlike AddEventLog it does not touch the
        /// application key, so the entry keeps whatever link it already had.
        /// </summary>
        public Result UpdateEventLog(ILog eventlog, IProjectApplication app)
        {
            Result result = Result.Success;
            result += eventlog.UpdateLog();
            return result;
        }

        /// <summary>
        /// Opens the building applications popup as a child applet and registers
        /// BuildingPopupClosed as the handler for when it closes. The single boolean true is passed
        /// to the popup as its parameter.
        /// </summary>
        public Result BuildingApplicationsPopup()
        {
            Welririx.Core.Result lResult = Welririx.Core.Result.Success;
            object[] parameters = new object[1] { true };
            // The current source ID is put in session under SessionPopupSource before the child
            // applet is called, so it is already stored when the popup starts.
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            lResult = CallChildApplet("Welririx.CDR.Building.BldgApplicationsPopupApplet", new EventDelegate(BuildingPopupClosed), parameters);
            return lResult;

        }

        /// <summary>
        /// Opens the building editor in add mode. The shared building application component is
        /// cleared first, so the editor does not show values left over from an earlier edit.
        /// </summary>
        public Result OnBuildingAdd()
        {
            Result result = Result.Success;
            IProjectBuildingApplication buildingapp = (IProjectBuildingApplication)CompList.GetByID(m_BuildingApp);
            buildingapp.Clear();
            // Add and update both open the same editor page. This saved flag, true here and false
            // in OnBuildingUpdate, is what tells the two cases apart.
            SaveStateValue("IsAddNotUpdate", true);
            result = OpenModalWindow(PagePath + "/ProjApplViewerBuildingEditor.aspx", 430, 366, "Associated Building");
            return result;
        }
        /// <summary>
        /// Opens the building editor in update mode for the record whose key is in obj[0]. The
        /// first argument must be a boxed int; any other type makes the cast throw.
        /// </summary>
        public Result OnBuildingUpdate(params object[] obj)
        {
            Result result = Result.Success;
            IProjectBuildingApplication buildingapp = (IProjectBuildingApplication)CompList.GetByID(m_BuildingApp);
            buildingapp.Clear();
            // Clear runs before the key is set, so Load fills a clean component for exactly that
            // key.
            buildingapp.ProjectBuildingApplicationKey = (int)obj[0];
            buildingapp.Load();
            if (buildingapp != null)
            {
                SaveStateValue("IsAddNotUpdate", false);
                result += OpenModalWindow(PagePath + "/ProjApplViewerBuildingEditor.aspx", 430, 366, "Associated Building");
            }
            return result;
        }

        /// <summary>
        /// Starts the building applet for the current application and passes its address, parcel,
        /// property and application keys plus the primary applicant's contact key. No close handler
        /// is given, because the delegate argument is null.
        /// </summary>
        public Result OnStartBuildingApplication()
        {
            Result result = Result.Success;
            IProjectApplication currentApplication = (IProjectApplication)CompList.GetByID(m_APPL);
            int iContactKey = 0;
            if (currentApplication != null)
            {
                // Takes the contact of the first applicant marked Primary. If no applicant is
                // Primary, the contact key stays 0 and 0 is passed on.
                foreach (IApplicant app in currentApplication.Applicants)
                {
                    if (app.ApplicantType == ProjectApplicantType.Primary)
                    {
                        iContactKey = app.Contact.ContactKey;
                        break;
                    }
                }
                result = CallChildApplet("Welririx.CDR.Building.BuildingApplet", null, currentApplication.Address.AddressKey, currentApplication.Parcel.ParcelKey, currentApplication.Property.PropertyKey, iContactKey, currentApplication.ProjectApplicationKey);
            }
            return result;
        }
        /// <summary>
        /// Sets view, delete and add access on the attachments control. Each action needs both the
        /// application-type right and the status-code right for the current status.
        /// </summary>
        private Result SetAccessOnAttachmentArea()
        {
            Result result = Result.Success;
            string sAppType = "";
            string sAppStatus = "";
            IProjectApplication currentApp = (IProjectApplication)CompList.GetByID(m_APPL);
            if (currentApp != null)
            {
                sAppType = currentApp.ApplicationType.ApplicationType;
                sAppStatus = currentApp.ProjectApplicationStatus.Code;
            }
            // If the application is not in CompList, both strings stay empty and the control is
            // left as it is. The same happens when the application has a blank type or status
            // code.
            if (!string.IsNullOrEmpty(sAppType.Trim()) && !string.IsNullOrEmpty(sAppStatus.Trim()))
            {
                AttachmentsCtl lCtl = (AttachmentsCtl)FindControl(GetDecoratedName("AttachmentsCtl1"));
                if (lCtl != null)
                {
                    // The single & operator does not short-circuit, so both HasAccess calls always
                    // run, even when the first one returns false.
                    bool boolView = CurrentUser.HasAccess("CDR", "Project", "Application Types", sAppType, m_COMPID_Application, "View Application", "View Attachments", "View Attachments") &
                                    CurrentUser.HasAccess("CDR", "Project", "Status Codes", m_COMPID_Application, "View Application", "View Attachments", "View", "Status", sAppStatus);
                    bool boolRemove = CurrentUser.HasAccess("CDR", "Project", "Application Types", sAppType, m_COMPID_Application, "View Application", "View Attachments", "Delete") &
                                      CurrentUser.HasAccess("CDR", "Project", "Status Codes", m_COMPID_Application, "View Application", "View Attachments", "Delete", "Status", sAppStatus);
                    bool boolAdd = CurrentUser.HasAccess("CDR", "Project", "Application Types", sAppType, m_COMPID_Application, "View Application", "View Attachments", "Add") &
                                   CurrentUser.HasAccess("CDR", "Project", "Status Codes", m_COMPID_Application, "View Application", "View Attachments", "Add", "Status", sAppStatus);
                    // Each access flag becomes an id: true sets 0 and false sets -1 on the
                    // attachments control.
                    lCtl.ViewAccessId = boolView ? 0 : -1;
                    lCtl.DeleteAccessId = boolRemove ? 0 : -1;
                    lCtl.AddAccessId = boolAdd ? 0 : -1;
                }
            }
            return result;
        }
        /// <summary>
        /// Reruns the event procedure of each tab in TabIds, then sends a command to set the
        /// selected tab of tpApplInfo. It also saves the current fees subtab value.
        /// </summary>
        private Result SetAccessOnNextPrevious()
        {
            Welririx.Core.Result lResult = Welririx.Core.Result.Success;
            string tempKey = GetDecoratedName("tpApplicationFees");
            if (tempKey != null)
            {
                // The fees subtab value is read by its decorated name and kept in
                // CurrentFeesSubtab.
                CurrentFeesSubtab = GetControlValContaining<string>(GetDecoratedName("tpApplicationFees"));
            }
            // Each TabStruct's Rule is called with that tab's ClientId as its only parameter. Each
            // iteration assigns lResult rather than adding to it, so only the last tab's result
            // goes on to the final +=.
            foreach(DictionaryEntry item in TabIds)
            {
                object[] lParams2 = new object[1] { ((TabStruct)item.Value).ClientId };
                lResult = VisualApplet.CallEventProc(VContext, ((TabStruct)item.Value).Rule, null, lParams2);
            }
            // By default the tab taken from the posted tpApplInfo value is kept.
            string lTab = GetControlValue<string>(TabDecorator + "tpApplInfo");

            // When UseDefaultTab is set, m_defaultTabID replaces the posted tab, so the page opens
            // on the default tab.
            if (UseDefaultTab)
            {
                lTab = m_defaultTabID;
            }

            lResult += Page.AddCommand(new CmdSetCurrentTab(TabDecorator + "tpApplInfo", lTab));
            return lResult;
        }

        /// <summary>
        /// Handles a zoom on the Description column of the application details grid.
        /// SetAccessOnApplicationDetailsArea wires that column to this method by name, so renaming
        /// the method breaks that link. It reloads the application, including its collections, and
        /// redraws it with DisplayInfo.
        /// </summary>
        public Result AfterDetailZoom()
        {
            Result lResult = Result.Success;
            IProjectApplication lApplication = (IProjectApplication)CompList.GetByID(m_APPL);
            if (lApplication != null)
            {
                // The flag is set before LoadByKey so that this load covers the application's
                // collections as well.
                lApplication.ProcessCollectionsRecursively = true;
                lResult = lApplication.LoadByKey();
                // DisplayInfo runs even when the load failed. The load's result is still what gets
                // returned.
                DisplayInfo();
            }
            return lResult;
        }
        /// <summary>
        /// Sets up the application details grid: it wires the Description zoom and sets add and
        /// delete rights. It also shows or hides the grid's outer panel based on view rights. Every
        /// right is checked twice, once under the application type and once under the current
        /// status code.
        /// </summary>
        private Result SetAccessOnApplicationDetailsArea()
        {
            Welririx.Core.Result lResult = Welririx.Core.Result.Success;
            string sAppType = "";
            IProjectApplication currentApp = (IProjectApplication)CompList.GetByID(m_APPL);
            if (currentApp != null)
            {
                sAppType = currentApp.ApplicationType.ApplicationType;
            }
            // sAppType starts as an empty string, so this test fails only when the loaded type
            // name itself is null.
            if (sAppType != null)
            {
                Grid lPlanChkList = (Grid)FindControl(GetDecoratedName("gridApplicationDetails"));
                if (lPlanChkList != null)
                {
                    // Every column whose ID is "Description" gets the AfterDetailZoom handler
                    // name, so a zoom on that column calls back into this applet.
                    for (int index = 0; index < lPlanChkList.Columns.Count; index++)
                    {
                        if (lPlanChkList.Columns[index].ID == "Description")
                        {
                            lPlanChkList.Columns[index].ZoomDelegate = "AfterDetailZoom";
                        }
                    }
                    // The status-code checks here use the HasAccess overload that takes a string
                    // array. The type checks use the params list.
                    lPlanChkList.CanAdd = CurrentUser.HasAccess("CDR", "Project", "Application Types", sAppType, m_COMPID_Application, "View Application", "View Application Details", "Add") &&
                                                  CurrentUser.HasAccess(new string[] { "CDR", "Project", "Status Codes", m_COMPID_Application, "View Application", "View Application Details", "Add", "Status", currentApp.ProjectApplicationStatus.Code });
                    lPlanChkList.CanDelete = CurrentUser.HasAccess("CDR", "Project", "Application Types", sAppType, m_COMPID_Application, "View Application", "View Application Details", "Delete") &&
                                                     CurrentUser.HasAccess(new string[] { "CDR", "Project", "Status Codes", m_COMPID_Application, "View Application", "View Application Details", "Delete", "Status", currentApp.ProjectApplicationStatus.Code });
                    // Visibility is set on the element whose name is the grid's decorated name
                    // plus "_Outer", so the whole panel around the grid is shown or hidden.
                    lResult += ShowControl(GetDecoratedName("gridApplicationDetails") + "_Outer",
                                             CurrentUser.HasAccess("CDR", "Project", "Application Types", sAppType, m_COMPID_Application, "View Application", "View Application Details", "View Application Details") &&
                                             CurrentUser.HasAccess(new string[] { "CDR", "Project", "Status Codes", m_COMPID_Application, "View Application", "View Application Details", "View", "Status", currentApp.ProjectApplicationStatus.Code }));
                }
            }

            return lResult;
        }
        /// <summary>
        /// Sets the reviews area: it disables the plan copy action links the user may not use and
        /// wires the record results link. It also sets add and view rights on the reviews grid.
        /// </summary>
        private Result SetAccessOnReviewsArea()
        {
            Welririx.Core.Result lResult = Welririx.Core.Result.Success;
            string sAppType = "";
            bool boolAccess;
            IProjectApplication currentApp = (IProjectApplication)CompList.GetByID(m_APPL);
            if (currentApp != null)
            {
                sAppType = currentApp.ApplicationType.ApplicationType;
            }
            // Each HaveAccRight call takes two paths, one under Application Types and one under
            // Status Codes. The two paths are built the same way, and the action name appears
            // twice at the end of the type path. With type T and status S, the first path is
            // "CDR/Project/Application Types/T/Application/View Application/View Plan
            // Copy/Applicant Check In/Applicant Check In". The second path ends "/Status/S".
            boolAccess = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                                      "/Application/View Application/View Plan Copy/Applicant Check In" +
                                                      "/Applicant Check In", "CDR/Project/Status Codes" +
                                                      "/Application/View Application/View Plan Copy/Applicant Check In" +
                                                      "/Status/" + currentApp.ProjectApplicationStatus.Code);
            if (!boolAccess)
                DisableHyperLink("ttApplicantCheckIn");

            boolAccess = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                                      "/Application/View Application/View Plan Copy/Applicant Check Out" +
                                                      "/Applicant Check Out", "CDR/Project/Status Codes" +
                                                      "/Application/View Application/View Plan Copy/Applicant Check Out" +
                                                      "/Status/" + currentApp.ProjectApplicationStatus.Code);
            if (!boolAccess)
                DisableHyperLink("ttApplicantCheckOut");

            boolAccess = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                                      "/Application/View Application/View Plan Copy/Outsource Check In" +
                                                      "/Outsource Check In", "CDR/Project/Status Codes" +
                                                      "/Application/View Application/View Plan Copy/Outsource Check In" +
                                                      "/Status/" + currentApp.ProjectApplicationStatus.Code);
            if (!boolAccess)
                DisableHyperLink("ttOutsourceCheckIn");

            boolAccess = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                                      "/Application/View Application/View Plan Copy/Outsource Check Out" +
                                                      "/Outsource Check Out", "CDR/Project/Status Codes" +
                                                      "/Application/View Application/View Plan Copy/Outsource Check Out" +
                                                      "/Status/" + currentApp.ProjectApplicationStatus.Code);
            if (!boolAccess)
                DisableHyperLink("ttOutsourceCheckOut");

            boolAccess = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                                      "/Application/View Application/View Plan Copy/Change Copy Information" +
                                                      "/Change Copy Information", "CDR/Project/Status Codes" +
                                                      "/Application/View Application/View Plan Copy/Change Copy Information" +
                                                      "/Status/" + currentApp.ProjectApplicationStatus.Code);
            if (!boolAccess)
                DisableHyperLink("ttChangeCopyInfo");

            // The copy status check differs from the other five: its status-code path has "/View"
            // before "/Status/", as the view checks on the grids do.
            boolAccess = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                                      "/Application/View Application/View Plan Copy/Status" +
                                                      "/Status", "CDR/Project/Status Codes" +
                                                      "/Application/View Application/View Plan Copy/Status" +
                                                      "/View/Status/" + currentApp.ProjectApplicationStatus.Code);
            if (!boolAccess)
                DisableHyperLink("ttCopyStatus");

            if (sAppType != null)
            {


                // The record results link gets "OnRecordReviewResults" as its InfoViewer attribute
                // only when both rights are granted. Otherwise the attribute is set to an empty
                // string.
                if (CurrentUser.HasAccess("CDR", "Project", "Application Types", sAppType, m_COMPID_Application, "View Application", "View Reviews", "Record Results") &&
                    CurrentUser.HasAccess("CDR", "Project", "Status Codes", m_COMPID_Application, "View Application", "View Reviews", "Record Results", "Status", currentApp.ProjectApplicationStatus.Code))
                {
                    SetControlAttribute(GetDecoratedName("lbRecordReviewResults"), "InfoViewer", "OnRecordReviewResults");
                }
                else
                {
                    SetControlAttribute(GetDecoratedName("lbRecordReviewResults"), "InfoViewer", "");
                }
                Grid lPlanChkList = (Grid)FindControl(GetDecoratedName("gReviews"));
                if (lPlanChkList != null)
                {
                    // Grid rights here use HaveAccRight with slash paths, while the link above
                    // uses HasAccess with separate segments.
                    lPlanChkList.CanAdd = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType + "/Application/View Application/View Reviews/Add",
                                           "CDR/Project/Status Codes/Application/View Application/View Reviews/Add/Status/" + currentApp.ProjectApplicationStatus.Code);
                    boolAccess = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType + "/Application/View Application/View Reviews/View Reviews",
                                           "CDR/Project/Status Codes/Application/View Application/View Reviews/View/Status/" + currentApp.ProjectApplicationStatus.Code);
                    // A missing view right hides the grid's outer panel, not the grid control
                    // itself.
                    lResult += ShowControl(GetDecoratedName("gReviews") + "_Outer", boolAccess);
                }
            }
            return lResult;
        }

        /// <summary>
        /// Sets the inspections area: it wires the record inspection results link and sets add and
        /// view rights on the inspections grid. It uses the same type-and-status pattern as the
        /// reviews area.
        /// </summary>
        private Result SetAccessOnInspectionsArea()
        {
            Welririx.Core.Result lResult = Welririx.Core.Result.Success;
            string sAppType = "";
            IProjectApplication currentApp = (IProjectApplication)CompList.GetByID(m_APPL);
            if (currentApp != null)
            {
                sAppType = currentApp.ApplicationType.ApplicationType;
            }
            if (sAppType != null)
            {
                if (CurrentUser.HasAccess("CDR", "Project", "Application Types", sAppType, m_COMPID_Application, "View Application", "View Inspections", "Record Results") &&
                     CurrentUser.HasAccess("CDR", "Project", "Status Codes", m_COMPID_Application, "View Application", "View Inspections", "Record Results", "Status", currentApp.ProjectApplicationStatus.Code))
                {
                    // The link gets "OnRecordInspectionResults" as its InfoViewer attribute only
                    // when both HasAccess checks pass. Otherwise the attribute is blanked.
                    SetControlAttribute(GetDecoratedName("lbRecordInspectionResults"), "InfoViewer", "OnRecordInspectionResults");
                }
                else
                {
                    SetControlAttribute(GetDecoratedName("lbRecordInspectionResults"), "InfoViewer", "");
                }
                Grid lPlanChkList = (Grid)FindControl(GetDecoratedName("gInspections"));
                if (lPlanChkList != null)
                {
                    lPlanChkList.CanAdd = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType + "/Application/View Application/View Inspections/Add",
                                          "CDR/Project/Status Codes/Application/View Application/View Inspections/Add/Status/" + currentApp.ProjectApplicationStatus.Code);
                    // The view right is passed straight into ShowControl to show or hide the
                    // "_Outer" panel of gInspections.
                    lResult += ShowControl(GetDecoratedName("gInspections") + "_Outer",
                                             CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType + "/Application/View Application/View Inspections/View Inspections",
                                           "CDR/Project/Status Codes/Application/View Application/View Inspections/View/Status/" + currentApp.ProjectApplicationStatus.Code));
                }
            }
            return lResult;
        }
        /// <summary>
        /// Sets access on the two condition grids. gPlanConds and gConditions each get add, update,
        /// delete and view rights, and the bulk status and approve links are turned on or off.
        /// </summary>
        private Result SetAccessOnConditionsArea()
        {
            Welririx.Core.Result lResult = Welririx.Core.Result.Success;
            bool boolAccess;
            string sAppType = "";
            IProjectApplication currentApp = (IProjectApplication)CompList.GetByID(m_APPL);
            if (currentApp != null)
            {
                sAppType = currentApp.ApplicationType.ApplicationType;
            }
            if (sAppType != null)
            {
                // The bulk status right is checked under the application type path only; the
                // status code is not part of this check.
                bool boolBulkAccess = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                                "/Application/View Application/View Conditions/View Planning Conditions/Bulk Status Change");

                string sGridPlConds = GetDecoratedName("gPlanConds");
                if (sGridPlConds != null)
                {
                    // Keeps everything up to and including the last underscore of the decorated
                    // grid name to get the naming prefix. The status link's name is that prefix
                    // plus "lbPlCondStatus". For example, "a_b_gPlanConds" gives "a_b_". A name
                    // with no underscore gives an empty prefix, because LastIndexOf returns -1.
                    sGridPlConds = sGridPlConds.Substring(0, sGridPlConds.LastIndexOf("_") + 1);
                    if (!boolBulkAccess)
                        SetControlAttribute(sGridPlConds + "lbPlCondStatus", "InfoViewer", "");
                    else
                        SetControlAttribute(sGridPlConds + "lbPlCondStatus", "InfoViewer", "ChangePlCondStatus");
                }

                Grid lPlanChkList = (Grid)FindControl(GetDecoratedName("gPlanConds"));
                if (lPlanChkList != null)
                {
                    lPlanChkList.CanAdd = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                          "/Application/View Application/View Conditions" +
                                                                   "/View Planning Conditions/Add",
                                          "CDR/Project/Status Codes/Application/View Application/View Conditions" +
                                                                   "/View Planning Conditions/Add/Status/" + currentApp.ProjectApplicationStatus.Code);
                    lPlanChkList.CanEdit = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                          "/Application/View Application/View Conditions" +
                                                                    "/View Planning Conditions/Update",
                                          "CDR/Project/Status Codes/Application/View Application/View Conditions" +
                                                                    "/View Planning Conditions/Update/Status/" + currentApp.ProjectApplicationStatus.Code);
                    lPlanChkList.CanDelete = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                          "/Application/View Application/View Conditions" +
                                                                    "/View Planning Conditions/Delete",
                                          "CDR/Project/Status Codes/Application/View Application/View Conditions" +
                                                                    "/View Planning Conditions/Delete/Status/" + currentApp.ProjectApplicationStatus.Code);
                    boolAccess = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                          "/Application/View Application/View Conditions" +
                                                              "/View Planning Conditions/View Planning Conditions",
                                          "CDR/Project/Status Codes/Application/View Application/View Conditions" +
                                                              "/View Planning Conditions/View/Status/" + currentApp.ProjectApplicationStatus.Code);

                    // Unlike the reviews and inspections areas, this sets Visible on the grid
                    // itself rather than hiding an "_Outer" panel.
                    lPlanChkList.Visible = boolAccess;
                }
                // The approve label is looked up before gConditions, but the label is only wired
                // inside the gConditions block.
                Label lApprove = (Label)FindControl(GetDecoratedName("lbApprove"));
                lPlanChkList = (Grid)FindControl(GetDecoratedName("gConditions"));
                if (lPlanChkList != null)
                {
                    lPlanChkList.CanAdd = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                          "/Application/View Application/View Conditions" +
                                                                   "/View Conditions/Add",
                                          "CDR/Project/Status Codes/Application/View Application/View Conditions" +
                                                                   "/View Conditions/Add/Status/" + currentApp.ProjectApplicationStatus.Code);
                    lPlanChkList.CanEdit = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                          "/Application/View Application/View Conditions" +
                                                                    "/View Conditions/Update",
                                          "CDR/Project/Status Codes/Application/View Application/View Conditions" +
                                                                    "/View Conditions/Update/Status/" + currentApp.ProjectApplicationStatus.Code);
                    // The approve link follows gConditions.CanEdit, so this step must stay after
                    // CanEdit is assigned. It gets "OnMultiCondApprv" only when editing is
                    // allowed.
                    if (lApprove != null)
                    {
                        if (!lPlanChkList.CanEdit)
                        {
                            SetControlAttribute(GetDecoratedName("lbApprove"), "InfoViewer", "");
                        }
                        else
                        {
                            SetControlAttribute(GetDecoratedName("lbApprove"), "InfoViewer", "OnMultiCondApprv");
                        }
                    }
                    lPlanChkList.CanDelete = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                          "/Application/View Application/View Conditions" +
                                                                    "/View Conditions/Delete",
                                          "CDR/Project/Status Codes/Application/View Application/View Conditions" +
                                                                    "/View Conditions/Delete/Status/" + currentApp.ProjectApplicationStatus.Code);
                    boolAccess = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                          "/Application/View Application/View Conditions" +
                                                              "/View Conditions/View Conditions",
                                          "CDR/Project/Status Codes/Application/View Application/View Conditions" +
                                                              "/View Conditions/View/Status/" + currentApp.ProjectApplicationStatus.Code);

                    lPlanChkList.Visible = boolAccess;
                }
            }
            return lResult;
        }
        /// <summary>
        /// Sets access on the required and contractor license grids. The required grid gets add,
        /// update, delete and view rights, and the contractor grid gets view rights only. When the
        /// required grid is not shown, the contractor grid gets an absolute position style.
        /// </summary>
        private Result SetAccessOnProfLicenseArea()
        {
            Welririx.Core.Result lResult = Welririx.Core.Result.Success;
            string sAppType = "";
            bool boolAccess;
            // boolVisible stays false unless the required licenses grid is found and the user may
            // view it. It drives the repositioning at the end.
            bool boolVisible = false;
            IProjectApplication currentApp = (IProjectApplication)CompList.GetByID(m_APPL);
            if (currentApp != null)
            {
                sAppType = currentApp.ApplicationType.ApplicationType;
            }
            if (sAppType != null)
            {
                Grid lLicenseGrid = (Grid)FindControl(GetDecoratedName("gRequiredLicenses"));
                if (lLicenseGrid != null)
                {
                    lLicenseGrid.CanAdd = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                              "/Application/View Application/View Professional Licenses" +
                                                                    "/View Required Licenses/Add",
                                          "CDR/Project/Status Codes/Application/View Application/View Professional Licenses" +
                                                                    "/View Required Licenses/Add/Status/" + currentApp.ProjectApplicationStatus.Code);
                    lLicenseGrid.CanEdit = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                          "/Application/View Application/View Professional Licenses" +
                                                                     "/View Required Licenses/Update",
                                          "CDR/Project/Status Codes/Application/View Application/View Professional Licenses" +
                                                                     "/View Required Licenses/Update/Status/" + currentApp.ProjectApplicationStatus.Code);
                    lLicenseGrid.CanDelete = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                          "/Application/View Application/View Professional Licenses" +
                                                                     "/View Required Licenses/Delete",
                                          "CDR/Project/Status Codes/Application/View Application/View Professional Licenses" +
                                                                     "/View Required Licenses/Delete/Status/" + currentApp.ProjectApplicationStatus.Code);
                    boolAccess = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                          "/Application/View Application/View Professional Licenses" +
                                                              "/View Required Licenses/View Required Licenses",
                                          "CDR/Project/Status Codes/Application/View Application/View Professional Licenses" +
                                                              "/View Required Licenses/View/Status/" + currentApp.ProjectApplicationStatus.Code);
                    // The view right sets the grid's Visible property and is also copied to
                    // boolVisible for the layout step below.
                    lLicenseGrid.Visible = boolAccess;
                    boolVisible = boolAccess;
                }

                lLicenseGrid = (Grid)FindControl(GetDecoratedName("gContractorLicenses"));
                if (lLicenseGrid != null)
                {
                    // The contractor grid is checked only for view rights, using the "View
                    // Associated Licenses" paths.
                    boolAccess = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sAppType +
                                          "/Application/View Application/View Professional Licenses" +
                                                              "/View Associated Licenses/View Associated Licenses",
                                          "CDR/Project/Status Codes/Application/View Application/View Professional Licenses" +
                                                              "/View Associated Licenses/View/Status/" + currentApp.ProjectApplicationStatus.Code);
                    lLicenseGrid.Visible = boolAccess;
                }
                // When the required licenses grid is missing or hidden, the contractor grid is
                // looked up again and given an absolute-position style attribute.
                if (boolVisible == false)
                {
                    lLicenseGrid = (Grid)FindControl(GetDecoratedName("gContractorLicenses"));
                    lLicenseGrid.Attributes.Add("style", "LEFT: 8px;TOP: 10px;POSITION: absolute;");
                }

            }
            return lResult;
        }
    }
}
