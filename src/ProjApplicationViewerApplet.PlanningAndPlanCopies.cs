/*
 * Manages the project application viewer's tabs, its planning conditions, its links to planning
 * applications, and the launch of the plan copy check-in and check-out applets.
 * SetAccessOnTabPanes loads the application held under m_APPL and works out one access flag per
 * tab. It then either builds the tab pages through AddInfoViewerTab or, when no pane is given,
 * queues show/hide commands through AddShowTabCmd; both paths share the UseDefaultTab flag. The
 * planning-condition handlers open child applets with ReloadPlanCondGrid as the callback. The
 * planning-link editor depends on the "IsAddNotUpdate" state value and the component under
 * m_ProjPlanApp, which OnPlanningAdd or OnPlanningUpdate must prepare before OnPlanningAppSave
 * runs. Deleting a link stores its key in state so that DeleteProjPlanLink can still find it after
 * a confirmation window.
 */
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Exceptions;
using Welririx.Core.Util;
using Welririx.Menu;
using Welririx.Resources;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.CDR.Attachments;
using Welririx.CDR.Planning;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Web.UI;
using System.Security.Cryptography;
using System.Drawing;

#pragma warning disable 1591

namespace Welririx.CDR.Project
{
    public partial class ProjApplicationViewerApplet : ApplicationViewerBaseApplet
    {
        #region -- Methods --

        // Adds commands to show and hide tabs
        private Result AddShowTabCmd(string tab, string tabPage, bool bShow)
        {
            Result result = Result.Success;

            // The result is replaced by the outcome of queuing the CmdShowTab command, not added
            // to the earlier Success value.
            result = Page.AddCommand(new CmdShowTab(tab, tabPage, bShow));
            // When the tab being hidden is the one currently selected in the tpApplInfo control,
            // UseDefaultTab is raised so the default tab is chosen instead of leaving a hidden tab
            // selected. Example: if the current value is "Fees" and bShow is false, the flag
            // becomes true.
            if (this.GetControlValue<string>(this.TabDecorator + "tpApplInfo") == tabPage && !bShow)
            {
                this.UseDefaultTab = true;
            }
            return result;
        }


        // Security privileges is implemented in the ascx in justification that it does not load all the tabs,
        // thus saving the amount of data transmitted over the current connection when there is not need for it
        // The main problem here is to synchronize the different security screens
        private Result SetAccessOnTabPanes(TabPane tp)
        {
            Result result = Result.Success;
            // The cast assumes CompList holds the project application under m_APPL; it is loaded
            // by key only when it has not been loaded yet in this request.
            IProjectApplication projectApplication = (IProjectApplication) this.CompList.GetByID(m_APPL);
            if (!projectApplication.IsLoaded)
            {
                result = projectApplication.LoadByKey();
            }
            // If the load fails or finds no data, no tab is added or hidden, and the load result
            // is returned as it is.
            if (result.IsSuccess && !result.IsNoDataFound)
            {
                string appType = projectApplication.ApplicationType.ApplicationType;
                // An empty application type skips every access check and every tab change, so the
                // method returns the load result.
                if (appType.Length > 0)
                {
                    // Each flag needs two rights: one under the application-type path and one
                    // under the status-code path for the application's current status. The flag
                    // then decides whether the matching tab is shown.
                    bool appDet = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appType + "/Application/View Application/View Application Details/View Application Details",
                                                            "CDR/Project/Status Codes/Application/View Application/View Application Details/View/Status/" + projectApplication.ProjectApplicationStatus.Code);
                    bool reviewsDet = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appType + "/Application/View Application/View Reviews/View Reviews",
                                                            "CDR/Project/Status Codes/Application/View Application/View Reviews/View/Status/" + projectApplication.ProjectApplicationStatus.Code);
                    bool inspectionsDet = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appType + "/Application/View Application/View Inspections/View Inspections",
                                                            "CDR/Project/Status Codes/Application/View Application/View Inspections/View/Status/" + projectApplication.ProjectApplicationStatus.Code);
                    bool conditionsDet = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appType + "/Application/View Application/View Conditions/View Conditions",
                                                                "CDR/Project/Status Codes/Application/View Application/View Conditions/View/Status/" + projectApplication.ProjectApplicationStatus.Code);
                    bool pofLicDet = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appType + "/Application/View Application/View Professional Licenses/View Professional Licenses",
                                                            "CDR/Project/Status Codes/Application/View Application/View Professional Licenses/View/Status/" + projectApplication.ProjectApplicationStatus.Code);
                    bool feesDet = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appType + "/Application/View Application/View Fees/View Fees",
                                                            "CDR/Project/Status Codes/Application/View Application/View Fees/View Fees/View/Status/" + projectApplication.ProjectApplicationStatus.Code);
                    bool bondsDet = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appType + "/Application/View Application/View Bonds/View Bonds",
                                                            "CDR/Project/Status Codes/Application/View Application/View Bonds/View/Status/" + projectApplication.ProjectApplicationStatus.Code);
					bool valuationsDet = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appType + "/Application/View Application/View Valuations/View Valuations",
															"CDR/Project/Status Codes/Application/View Application/View Valuations/View/Status/" + projectApplication.ProjectApplicationStatus.Code);
					bool applicantsDet = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appType + "/Application/View Application/View Applicants/View Applicants",
                                                            "CDR/Project/Status Codes/Application/View Application/View Applicants/View/Status/" + projectApplication.ProjectApplicationStatus.Code);
                    // The applicants tab has an extra constraint check, made only once the process
                    // state key is above 1. DISPLAY_READONLY_ALLOW_VIEW hides the tab and removes
                    // the mcChangeApplicants action. ALLOW_MODIFY_ONLY keeps the tab but still
                    // removes that action. These two assignments replace result instead of
                    // accumulating it.
                    if (applicantsDet && projectApplication.ProcessState.ProcessStateKey  > 1)
                    {
                        //PlanSet Phase application state
                        CDRConstraintsEnum chAppConstraint = GetConstraint(projectApplication.ProcessState.ProcessStateKey, CDRConstraintControlEnum.CONTROL_PLAN_PROJAPP_CHANGE_APPLICANT);
                        if (chAppConstraint == CDRConstraintsEnum.DISPLAY_READONLY_ALLOW_VIEW)
                        {
                            applicantsDet = false;
                            result = Page.AddCommand(new CmdSetActionButtonCommandsVisibility(ActionButtonID, true, "mcChangeApplicants", false));//Remove chage application
                        }
                        if (chAppConstraint == CDRConstraintsEnum.ALLOW_MODIFY_ONLY)
                        {
                            result = Page.AddCommand(new CmdSetActionButtonCommandsVisibility(ActionButtonID, true, "mcChangeApplicants", false)); //Remove chage application
                        }
                    }
                    bool siteDet = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appType + "/Application/View Application/View Site Property/View Site Property",
                                                            "CDR/Project/Status Codes/Application/View Application/View Site Property/View/Status/" + projectApplication.ProjectApplicationStatus.Code);
					bool homesDet = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + projectApplication.ApplicationType.ApplicationType + "/Application/View Application/View Model Homes/View Models/View Models",
															"CDR/Project/Status Codes/Application/View Application/View Model Homes/View Models/View/Status/" + projectApplication.ProjectApplicationStatus.Code);
					bool employeesDet = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appType + "/Application/View Application/View Employees/View Employees",
                                                            "CDR/Project/Status Codes/Application/View Application/View Employees/View/Status/" + projectApplication.ProjectApplicationStatus.Code);
                    bool recordsDet = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appType + "/Application/View Application/View Related Records/View Related Records",
                                                            "CDR/Project/Status Codes/Application/View Application/View Related Records/View/Status/" + projectApplication.ProjectApplicationStatus.Code);
                    bool logsDet = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appType + "/Application/View Application/View Logs/View Logs",
                                                            "CDR/Project/Status Codes/Application/View Application/View Logs/View/Status/" + projectApplication.ProjectApplicationStatus.Code);
                    bool attachmentsDet = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appType + "/Application/View Application/View Attachments/View Attachments",
                                                            "CDR/Project/Status Codes/Application/View Application/View Attachments/View/Status/" + projectApplication.ProjectApplicationStatus.Code);

                    // A non-null pane means the tabs are being built, so pages are created. A null
                    // pane means the tabs already exist on the client, so only visibility commands
                    // are queued.
                    if (tp != null)
                    {
                        // The first information tab is always shown; its title is m_defaultTabID,
                        // which AddInfoViewerTab falls back to when UseDefaultTab is set.
                        result += AddInfoViewerTab(tp, "tpgApplViewer1", m_defaultTabID, "Rule_swpJobDescription", "CDR/15x13_ApplicationInformation.gif", true);
                        result += AddInfoViewerTab(tp, "tpgApplDetails", "Application Details", "Rule_swpApplicationDetails", "CDR/15x13_ApplicationDetails.gif", appDet);
                        result += AddInfoViewerTab(tp, "tpgReviews", "Reviews", "Rule_swpReviews", "CDR/15x13_BulildingReview.gif", reviewsDet);
                        result += AddInfoViewerTab(tp, "tpgInspections", "Inspections", "Rule_swpInspections", "CDR/15x13_BuildingInspection.gif", inspectionsDet);
                        result += AddInfoViewerTab(tp, "tpgConditions", "Conditions", "Rule_swpConditions", "CDR/15x13_Conditions.gif", conditionsDet);
                        result += AddInfoViewerTab(tp, "tpgProfLic", "Required Licenses", "Rule_swpProfLicense", "CDR/15x13_Licenses.gif", pofLicDet);
                        result += AddInfoViewerTab(tp, "tpgFees", "Fees", "Rule_swpFees", "CDR/15x13_Fees.gif", feesDet);
                        result += AddInfoViewerTab(tp, "tpgBonds", "Bonds", "Rule_swpBonds", "CDR/15x13_BondInfo.gif", bondsDet);
						result += AddInfoViewerTab(tp, "tpgValuations", "Valuations", "Rule_swpValuations", "CDR/15x13_ValuationDetail.gif", valuationsDet);
						result += AddInfoViewerTab(tp, "tpgApplicants", "Applicants", "Rule_swpApplicants", "CDR/15x13_Applicants.gif", applicantsDet);
                        result += AddInfoViewerTab(tp, "tpgSites", "Sites", "Rule_swpProperty", "CDR/15x13_SiteProperty.gif", siteDet);
                        result += AddInfoViewerTab(tp, "tpgModelHomes", "Model Homes", "Rule_swpModelHomes", "CDR/15x13_ModelHomeCharacteristics.gif", homesDet);
                        result += AddInfoViewerTab(tp, "tpgEmployees", "Employees", "Rule_swpEmployees", "CDR/15x13_Employee.gif", employeesDet);
                        result += AddInfoViewerTab(tp, "tpgRelatedRecords", "Related Records", "Rule_swpRelatedRecords", "CDR/15x13_ParentChildren.gif", recordsDet);
                        result += AddInfoViewerTab(tp, "tpgLogs", "Logs", "Rule_swpLogs", "CDR/15x13_Log.gif", logsDet);
                        result += AddInfoViewerTab(tp, "tpgAttachments", "Attachments", "Rule_swpAttachments", "CDR/15x13_Attachments.gif", attachmentsDet);
                        // In build mode the job-description area's access is set up together with
                        // the tabs.
                        result += this.SetAccessOnJobDescriptionArea();
                    }
                    else
                    {
                        // The flag is reset before the commands are queued, so only a tab hidden
                        // in this pass can switch the selection back to the default, through
                        // AddShowTabCmd.
                        base.UseDefaultTab = false;
                        // AddShowTabCmd compares the tpApplInfo control value with this title, so
                        // the titles here must match the titles used when the pages were built.
                        result += AddShowTabCmd(this.TabDecorator + "tpApplInfo", m_defaultTabID, true);
                        result += AddShowTabCmd(this.TabDecorator + "tpApplInfo", "Application Details", appDet);
                        result += AddShowTabCmd(this.TabDecorator + "tpApplInfo", "Reviews", reviewsDet);
                        result += AddShowTabCmd(this.TabDecorator + "tpApplInfo", "Inspections", inspectionsDet);
                        result += AddShowTabCmd(this.TabDecorator + "tpApplInfo", "Conditions", conditionsDet);
                        result += AddShowTabCmd(this.TabDecorator + "tpApplInfo", "Required Licenses", pofLicDet);
                        result += AddShowTabCmd(this.TabDecorator + "tpApplInfo", "Fees", feesDet);
                        result += AddShowTabCmd(this.TabDecorator + "tpApplInfo", "Bonds", bondsDet);
						result += AddShowTabCmd(this.TabDecorator + "tpApplInfo", "Valuations", valuationsDet);
						result += AddShowTabCmd(this.TabDecorator + "tpApplInfo", "Applicants", applicantsDet);
                        result += AddShowTabCmd(this.TabDecorator + "tpApplInfo", "Sites", siteDet);
						result += AddShowTabCmd(this.TabDecorator + "tpApplInfo", "Model Homes", homesDet);
						result += AddShowTabCmd(this.TabDecorator + "tpApplInfo", "Employees", employeesDet);
                        result += AddShowTabCmd(this.TabDecorator + "tpApplInfo", "Related Records", recordsDet);
                        result += AddShowTabCmd(this.TabDecorator + "tpApplInfo", "Logs", logsDet);
                        result += AddShowTabCmd(this.TabDecorator + "tpApplInfo", "Attachments", attachmentsDet);
                        // In command mode the next/previous navigation access is refreshed instead
                        // of the job-description area.
                        result += this.SetAccessOnNextPrevious();
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Method to add viewer tabs to the tab pane in appropriate positions.
        /// </summary>
        /// <param name="tp"></param>
        /// <param name="id"></param>
        /// <param name="title"></param>
        /// <param name="method"></param>
        /// <param name="icon"></param>
        /// <param name="bShow"></param>
        /// <returns></returns>
        private Result AddInfoViewerTab(TabPane tp, string id, string title, string method, string icon, bool bShow)
        {
            Result result = Result.Success;
            // The page records the rule method that loads its content, plus this applet's instance
            // id and moniker, so the tab's content request is routed back to this applet.
            TabPage page = new TabPage(id);
            page.TabId = id;
            page.Title = title;
            page.Icon = icon;
            page.AppletId = this.Context.InstanceId;
            page.Method = method;
            page.Moniker = "Welririx.CDR.Project.ProjApplicationViewerApplet";
            // Every page is added to the pane, even one that will be hidden; hiding happens
            // afterwards through a command.
            tp.Pages.Add(page);

            // The tab currently selected on the client is read from the tpApplInfo control;
            // UseDefaultTab overrides it with m_defaultTabID.
            string defaultInfoTab = this.GetControlValue<string>(this.TabDecorator + "tpApplInfo");
            if (this.UseDefaultTab)
            {
                defaultInfoTab = m_defaultTabID;
            }
            // Selection matches on the title, not the id. Example: a control value of "Reviews"
            // makes the tpgReviews page current.
            if (defaultInfoTab == title)
            {
                tp.Current = page;
            }

            // The outcome of queuing the hide command is not added to the returned result.
            if (!bShow) Page.AddCommand(new CmdShowTab(this.TabDecorator + "tpApplInfo", title, bShow));
            return result;
        }

        /// <summary>
        /// Child applets call this when they close. Optional arguments decide whether the
        /// application also moves to its next process state.
        /// </summary>
        public Result ReloadPlanCondGrid(params object[] obj)
        {
            Result result = Result.Success;
            IProjectApplication projectApp = (IProjectApplication)CompList.GetByID(m_APPL);
            // The grid is found by a partial control id. When it is absent, the conditions are not
            // reloaded, but the state change and the application reload below still run.
            GridState _planCondGrid = (GridState)this.GetControlValueContaining("gPlanConds");
            if (_planCondGrid != null)
            {
                // The collection is cleared first, then given this application's key, so Load
                // fetches only this application's conditions before the grid redraws.
                projectApp.PlanningConditions.Clear();
                projectApp.PlanningConditions.ProjectApplication = projectApp.ProjectApplicationKey;
                projectApp.PlanningConditions.Load();
                _planCondGrid.Refresh(true);
            }
            // Only a first argument equal to the string "Update" advances the process state. Any
            // other argument, or none, skips that step.
            if(obj.Length > 0 && obj[0] is string && ((string)obj[0]).Equals("Update"))
                result = projectApp.ProcessNextState();
            // The application is reloaded only if the state change, when it ran, succeeded.
            if (result.IsSuccess)
                result = OnApplicationReload();
            return result;
        }

      
        private Result SetPrimaryApplicant()
        {
            Result result = Result.Success;

            IProjectApplication projectApp = (IProjectApplication)this.CompList.GetByID(m_APPL);
            // Three components are taken from CompList: the application, the primary-applicant
            // contact and the contact with id "Info".
            IContact primaryApplicant = (IContact)this.CompList.GetByID(m_COMPID_PRIMARYAPPLICANT);
            IContact infoContact = (IContact) this.CompList.GetByID("Info");

            // If the application or the primary-applicant component is missing, an error result
            // with code 1 is returned and no contact changes.
            if (projectApp != null && primaryApplicant != null)
            {
                int primaryApplicantKey = 0;
                // The first applicant flagged as primary supplies the contact key. A key of 0
                // means no primary applicant was found.
                foreach (IApplicant applicant in projectApp.Applicants)
                {
                    if (applicant.IsPrimaryApplicant)
                    {
                        primaryApplicantKey = applicant.Contact.ContactKey;
                        break;
                    }
                }

                // A found key loads that contact. Otherwise the contact is cleared, so no earlier
                // applicant's data remains in it.
                if (primaryApplicantKey != 0)
                {
                    primaryApplicant.ContactKey = primaryApplicantKey;
                    result += primaryApplicant.LoadByKey();
                }
                else
                {
                    result += primaryApplicant.Clear();
                }
                if (result.IsSuccess)
                {
                    // The "Info" contact is filled from the primary applicant only when the load
                    // or clear succeeded.
                    result = infoContact.CopyFrom(primaryApplicant);
                }
            }
            else
            {
                result = new Result(this, (long) 1, ResultSeverity.Error, "Components came from CompList as null.");
            }

            return result;
        }


      
        public Result OnPlanCondAdd()
        {
            Result result = Result.Success;
            IProjectApplication projectApp = (IProjectApplication)CompList.GetByID(m_APPL);
            // The create-new right is checked against both the application-type path and the
            // status path, and the result is passed on to the selection applet.
            bool createNewAccRights = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + projectApp.ApplicationType.ApplicationType +
                    "/Application/View Application/View Conditions/View Planning Conditions/Create New",
                    "CDR/Project/Status Codes/Application/View Application/View Conditions/View Planning Conditions/Create New/Status/" + projectApp.ProjectApplicationStatus.Code);
            // The selection applet gets the product family, the application key and the create
            // right; ReloadPlanCondGrid runs when it closes.
            result = CallChildApplet("Welririx.CDR.Planning.PlanConditionSelectApplet", ReloadPlanCondGrid, CDRProductFamily.PROJ, projectApp.ProjectApplicationKey, createNewAccRights);
            return result;
        }


        public Result OnPlanCondUpdate(params object[] obj)
        {           
            Result result = Result.Success;
            IProjectApplication projectApp = (IProjectApplication)CompList.GetByID(m_APPL);
            // The first argument must be a boxed int holding the condition key; any other type
            // makes the cast throw.
            int key = (int)obj[0];
            // The editor applet receives the condition key, the application key and the
            // application component; its close reloads the condition grid.
            result = CallChildApplet("Welririx.CDR.Planning.PlanConditionEditorPROJApplet", ReloadPlanCondGrid, 
                true, false, key, projectApp.ProjectApplicationKey, projectApp);
            return result;
        }


        public Result ChangePlCondStatus()
        {
            Result result = Result.Success;
            GridState _planCondGrid = (GridState)this.GetControlValueContaining("gPlanConds");
            if (_planCondGrid != null)
            {
                // With no rows selected, a localized message is shown instead of opening the
                // applet, and the result stays Success.
                if (_planCondGrid.SelectedRows.Count > 0)
                {
                    int[] planCondKeys = new int[_planCondGrid.SelectedRows.Count];
                    for (int i = 0; i < _planCondGrid.SelectedRows.Count; i++)
                    {
                        // Each selected row's key comes from its gcKey cell, in selection order,
                        // so the array length equals the selected row count.
                        planCondKeys[i] = (int)_planCondGrid.SelectedRows[i].Cells["gcKey"].Value;
                    }
                    // The status-change applet receives all selected keys at once and reloads the
                    // grid when it closes.
                    result = CallChildApplet("Welririx.CDR.Planning.PlanConditionStatusChangeApplet", ReloadPlanCondGrid, CDRProductFamily.PROJ, planCondKeys);
                }
                else
                {
                    OpenMessageBox(LoadLocalString("NoSelectedPlanningConditions"));
                }
            }
            return result;
        }

        public Result OnPlanCondDelete(params object[] obj)
        {
            Result result = Result.Success;
            int planCondKey = 0;
            GridState _planCondGrid = (GridState)this.GetControlValueContaining("gPlanConds");
            if (_planCondGrid != null)
            {
                // Only a single deleted row is handled. With zero or several deleted keys,
                // planCondKey stays 0, nothing is deleted and the grid is just refreshed.
                if (_planCondGrid.DeletedKeys.Count == 1)
                    planCondKey = (int)_planCondGrid.DeletedKeys[0];
                // Only keys greater than 1 go on to the deletion checks.
                if (planCondKey > 1)
                {
                    // A separate component is loaded by key so that the condition's status and log
                    // can be checked before the grid row is removed.
                    IPlanningCondition planCond = (IPlanningCondition)this.NewComponent("Welririx.CDR.Project.PlanningCondition");
                    
                    if (planCond != null)
                    {
                        planCond.PlanningConditionKey = planCondKey;
                        result = planCond.LoadByKey();
                        if (result.IsSuccess && !result.IsNoDataFound)
                        {
                            // Deletion needs a status whose condition text is editable and a
                            // condition with no log entries. Each failed check shows its own
                            // message and deletes nothing.
                            if (planCond.Status.IsConditionTextEditable)
                            {
                                if (planCond.PlanningConditionLogEntries.Count == 0)
                                {
                                    result = DeleteGridRows(_planCondGrid);
                                }
                                else
                                {
                                    OpenMessageBox("Cannot delete planning condition after status has been changed.");
                                }
                            }
                            else
                            {
                                OpenMessageBox("Non text editable planning condition cannot be deleted.");
                            }
                        }
                        else
                        {
                            OpenMessageBox("Cannot load deleted planning condition");
                        }
                    }
                    else
                    {
                        OpenMessageBox("Cannot create planning condition component.");
                    }

                }
                // The refresh runs in every branch once the grid exists, including when deletion
                // was refused.
                _planCondGrid.Refresh(true);
            }

            return result;
        }

        public Result PlanningApplicationsPopup()
        {
            Result result = Result.Success;
            // The popup applet receives one argument, true.
            object[] paramters = new object[] { true};
            // The id of the control that opened the popup is kept in the session, so
            // PlanningPopupClosed knows which control gets the chosen application number.
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            result = CallChildApplet("Welririx.CDR.Planning.PlanApplicationsPopupApplet", PlanningPopupClosed, paramters);
            return result;
        }

        /// <summary>
        /// Onscreen option to add a new Planning App
        /// </summary>
        /// <returns>Result</returns>
        public Result OnPlanningAdd()
        {
            Result _result = Result.Success;
            
            // The shared link component is cleared so the editor starts empty. The state flag set
            // to true tells OnPlanningAppSave to add a link rather than update one.
            IPlanningProjectApplication projPlanApp = (IPlanningProjectApplication)this.CompList.GetByID(this.m_ProjPlanApp);
            projPlanApp.Clear();
            this.SaveStateValue("IsAddNotUpdate", true);

            // The editor opens as a modal window of 430 by 366.
            _result = OpenModalWindow(this.PagePath + "/ProjApplViewerPlanningEditor.aspx", 430, 366, "Associated Planning Application");

            return _result;
        }

        /// <summary>
        /// Event fired when clicking onto the magnifier next to the Planning App key
        /// </summary>
        /// <param name="obj">array where the first paramater is the application number</param>
        /// <returns>Result</returns>
        public Result OnPlanningUpdate(params object[] obj)
        {
            Result _result = Result.Success;
            IPlanningProjectApplication projPlanApp = (IPlanningProjectApplication)this.CompList.GetByID(this.m_ProjPlanApp);
            // The component is cleared before the key is set, so fields from an earlier edit don't
            // carry over into the loaded link.
            projPlanApp.Clear();
            // The first argument must be a boxed int link key. The flag stored as false makes
            // OnPlanningAppSave update the link instead of adding one.
            projPlanApp.PlanningProjectApplicationKey = (int)obj[0];
            this.SaveStateValue("IsAddNotUpdate", false);

            _result += projPlanApp.LoadByKey();

            if (projPlanApp != null)
            {
                _result += OpenModalWindow(this.PagePath + "/ProjApplViewerPlanningEditor.aspx", 430, 366, "Associated Planning Application");
            }

            return _result;
        }

       
        public Result OnPlanningAppSave()
        {
            Result _result = Result.Success;

            IPlanningProjectApplication projPlanApp = (IPlanningProjectApplication)this.CompList.GetByID(this.m_ProjPlanApp);
            IProjectApplication projectApp = (IProjectApplication)this.CompList.GetByID(m_APPL);
            // Reads the flag stored by OnPlanningAdd or OnPlanningUpdate; one of them must have
            // run first in this session state.
            bool isAddNotUpdate = (bool)this.GetStateValue("IsAddNotUpdate");

            // If validation fails, nothing is saved and Success is returned.
            if (this.ValidatePageControls())
            {
                IPlanningApplication appNo = (IPlanningApplication)this.NewComponent("Welririx.CDR.Planning.PlanningApplication");
                if (appNo != null)
                {
                    // The application number typed in ebAppNo is looked up. A match puts its key
                    // into the link's planning application.
                    appNo.ApplicationNumber = (string)this.GetControlValue("ebAppNo");
                    _result = appNo.LoadByID();
                    if (_result.IsSuccess && !_result.IsNoDataFound)
                    {
                        projPlanApp.PlanningApplication.PlanningApplicationKey = appNo.PlanningApplicationKey;
                    }
                    else if (_result.IsNoDataFound)
                    {
                        OpenMessageBox("Planning application number not found.");
                        return _result;
                    }
                }
                if (projPlanApp != null && projectApp != null)
                {
                    // The link always gets the current project application's key, so both keys are
                    // set before the duplicate check below.
                    projPlanApp.ProjectApplication.ProjectApplicationKey = projectApp.ProjectApplicationKey;

                    // On add, a temporary component copies both keys and loads by them. If a link
                    // already exists, a message is shown and nothing is saved.
                    if (isAddNotUpdate)
                    {
                        IPlanningProjectApplication projPlanTmp = (IPlanningProjectApplication)this.NewComponent("Welririx.CDR.Planning.PlanningProjectApplication");
                        if (projPlanTmp != null)
                        {
                            projPlanTmp.CopyFrom(projPlanApp); //Copy the two keys into the tmp component
                            _result = projPlanTmp.LoadByID();
                            if (_result.IsSuccess && !_result.IsNoDataFound)
                            {
                                OpenMessageBox("Found Existing Building Application");
                                return _result;
                            }
                        }
                    }

                    // The same flag chooses between adding and updating the link.
                    if (isAddNotUpdate)
                        _result = projPlanApp.AddPlanningProjectApplication();
                    else
                        _result = projPlanApp.UpdatePlanningProjectApplication();

                    // After a successful save the application moves to its next process state. The
                    // modal then closes, naming RefreshPlanAppGrid to run.
                    if (_result.IsSuccess)
                    {
                        _result += projectApp.ProcessNextState();

                        CloseModalView("RefreshPlanAppGrid");
                    }
                }
            }
            return _result;
        }


        public Result OnPlanAppClosed()
        {
            Result _result = Result.Success;
            // The add/update flag is cleared so a later save can't reuse a stale mode.
            this.ClearStateValue("IsAddNotUpdate");
            _result = ReloadApplication();
            //Result set to refresh on save, however if cancel, no save will occur, and so it still needs to be called
            _result += CloseModalView("RefreshPlanAppGrid");
            return _result;
        }

        public Result OnPlanningDelete()
        {
            Result _result = Result.Success;
            // This component is used only to count the conditions inherited through the link
            // before deciding how to delete it.
            IPlanningProjectApplication plPrApp = (IPlanningProjectApplication)this.NewComponent("Welririx.CDR.Planning.PlanningProjectApplication");
            object _planAppGrid = this.GetControlValueContaining("grPlanApps");

            // The type test also skips the method when no grid value is found.
            if (_planAppGrid is GridState)
            {
                ArrayList delKeys = ((GridState)_planAppGrid).DeletedKeys;
                // Only a single deleted row is handled; any other count does nothing and returns
                // Success.
                if (delKeys.Count == 1)
                {
                    String key = delKeys[0].ToString();
                    // The key is rebuilt from the deleted key's text using the current culture.
                    plPrApp.PlanningProjectApplicationKey = Convert.ToInt32(key, CultureInfo.CurrentCulture);

                    // Only keys greater than 1 go on to deletion; the result check always passes
                    // here because nothing has changed it yet.
                    if (_result.IsSuccess && plPrApp.PlanningProjectApplicationKey > 1)
                    {
                        // The delete type and key are kept in state because deletion may be
                        // finished later, after the confirmation window, by DeleteProjPlanLink.
                        SaveStateValue(m_STATE_LINKDELETETYPE, m_LINKDELETETYPE_Planning);
                        SaveStateValue(m_STATE_LINKDELETEKEY, (int)delKeys[0]);

                        // If any conditions are inherited, a 430 by 216 confirmation window opens
                        // with a localized title. Otherwise the link is deleted at once.
                        if (plPrApp.GetInheritedPlanningConditionCount() > 0)
                        {
                            string title = "";
                            LoadLocalString(ref title, ProjPlanLinkDeleteConfirmMessageID);
                            _result += OpenModalWindow(this.PagePath + "/ProjectLinkDeleteConfirm.aspx", 430, 216, title);
                        }
                        else
                        {
                            _result += DeleteProjPlanLink();
                        }
                    }
                }
            }
            return _result;
        }

        public Result DeleteProjPlanLink()
        {
            Result _result = Result.Success;
            try
            {
                // The key comes from the state saved by OnPlanningDelete. Any exception in this
                // method, such as a missing state value, is shown in an error box, and the result
                // so far is returned.
                int delKey = (int)this.GetStateValue(m_STATE_LINKDELETEKEY);
                // Keys of 1 or less are ignored and Success is returned.
                if (delKey > 1)
                {
                    // A new component is created through the server application for the current
                    // user, rather than through this applet.
                    IPlanningProjectApplication plPrApp = (IPlanningProjectApplication)ServerApplication.NewComponent("Welririx.CDR.Planning.PlanningProjectApplication", null, base.CurrentUser);
                    if (plPrApp != null)
                    {
                        plPrApp.PlanningProjectApplicationKey = delKey;
                        _result = plPrApp.DeletePlanningProjectApplication();
                    }
                    // The planning data is updated only after a successful delete; the outcome of
                    // that update isn't added to the result.
                    if (_result.IsSuccess)
                        this.UpdatePlanning();
                }
            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }
            return _result;
        }

        /// <summary>
        /// Method to refresh Planning Application grid.
        /// </summary>
        /// <returns></returns>
        public Result RefreshPlanAppGrid()
        {
            Result _result = Result.Success;

            // The method name matches the string passed to CloseModalView by the planning editor
            // handlers. With no grid present it does nothing.
            GridState _planAppGrid = (GridState)GetControlValueContaining("grPlanApps");
            if (_planAppGrid != null)
            {
                _planAppGrid.Refresh(true);
            }

            return _result;
        }

       
        public Result PlanningPopupClosed(params object[] info)
        {
            // Anything other than a grid state as the first argument is ignored, and the method
            // always returns Success.
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                // The session entry saved by PlanningApplicationsPopup is read and then removed,
                // so a later popup can't reuse it.
                string _popupSource = (string)VContext.Session[SessionPopupSource];
                VContext.Session.Remove(SessionPopupSource);

                GridState popGrid = info[0] as GridState;
                if (popGrid != null && popGrid.SelectedRows.Count > 0)
                {
                    // Cells are matched by their bind path. The application number goes into the
                    // control that opened the popup. A key greater than 1 goes onto the link
                    // component. With several rows selected, the last row's values win.
                    foreach (GridState.GridRow row in popGrid.SelectedRows)
                    {
                        foreach (GridState.GridCell cell in row.Cells)
                        {
                            if (cell.Column.ID != null)
                            {
                                if (cell.Column.Bind.CompareTo("PlanningApplication.ApplicationNumber") == 0)
                                {
                                    this.SetControlValue(_popupSource, cell.Value.ToString());
                                }
                                else if(cell.Column.Bind.CompareTo("PlanningApplication.PlanningApplicationKey") == 0)
                                {
                                    // int.Parse throws if the key cell's text is not a whole
                                    // number.
                                    int newAppKey = int.Parse(cell.Value.ToString());
                                    if (newAppKey > 1)
                                    {
                                        IPlanningProjectApplication pplComp = (IPlanningProjectApplication)this.CompList.GetByID(m_ProjPlanApp);
                                        if (pplComp != null)
                                        {
                                            pplComp.PlanningApplication.PlanningApplicationKey = newAppKey;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

            }
            return Result.Success;
        }


        public Result OnApplicantCheckIn()
        {
            Result result = Result.Success;
            IProjectApplication projectApp = (IProjectApplication)CompList.GetByID(m_APPL);
            // The null cast gives the argument the delegate type. No callback runs when the
            // check-in applet closes, and nothing opens if the application is missing.
            if (projectApp != null) result = CallChildApplet("Welririx.CDR.Project.ProjPlanCopyApplicantCheckInApplet", (EventDelegate)null, projectApp);
            return result;
        }

        public Result OnApplicantCheckOut()
        {
            Result result = Result.Success;
            IProjectApplication projectApp = (IProjectApplication)CompList.GetByID(m_APPL);
            // Opens the applicant check-out applet for the current application, with no callback
            // on close.
            if (projectApp != null) result = CallChildApplet("Welririx.CDR.Project.ProjPlanCopyApplicantCheckOutApplet", (EventDelegate)null, projectApp);
            return result;
        }

        public Result OnOutsourceCheckIn()
        {
            Result result = Result.Success;
            IProjectApplication projectApp = (IProjectApplication)CompList.GetByID(m_APPL);
            // Opens the outsource check-in applet for the current application, with no callback on
            // close.
            if (projectApp != null) result = CallChildApplet("Welririx.CDR.Project.ProjPlanCopyOutsourceCheckInApplet", (EventDelegate)null, projectApp);
            return result;
        }

        #endregion
    }
}
