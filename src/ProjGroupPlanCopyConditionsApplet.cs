/*
 * Drives a modal popup that copies chosen planning conditions from one application to a group of
 * applications. InitView loads the group by key and stores it in CompList, together with an empty
 * application and an empty condition collection. RefreshPage fills that condition collection from
 * the application whose number is in ebAppNo and refreshes the grid. OnCopyConditions matches the
 * selected grid rows to those conditions by key and adds the matches to each application in the
 * group, closing the window only if the last add succeeded.
 */
using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Project
{
    public class ProjGroupPlanCopyConditionsApplet : ChildVisualApplet
    {
		#region Constants

        #region Local Constants
		/// <summary>
		/// Monikers name the component types to create; the other names are CompList IDs shared by
		/// InitView, RefreshPage and OnCopyConditions.
		/// </summary>
		const string PAGETITLE											        = "Copy Planning Conditions";

		const string PROJECTCOLLECTIONMONIKER	    						        = "Welririx.CDR.Project.ProjectApplicationCollection";
		const string PROJECTAPPLICATIONS	 			    					        = "ProjectApplications";

		const string COMPONENTMONIKER												= "Welririx.CDR.Project.ProjectApplication";
		const string BOUNDCOMPONENT													= "ProjectApplication";

		const string CONDITIONSMONIKER			    					            = "Welririx.CDR.Project.PlanningConditionCollection";
		const string CONDITIONSCOMPONENT			    					        = "PlanningConditions";

        #endregion

		#endregion

        #region Constructors

        public ProjGroupPlanCopyConditionsApplet() : base()
        { }

	    #endregion

        #region Properties

        protected override string PageUrl
		{
			get{return PagePath + "/ProjGroupPlanCopyConditions.aspx";}
        }

        /// <summary>
        /// Session key, unique per applet instance, holding the calling control's ID until
        /// PopupClosed reads and removes it.
        /// </summary>
        protected string SessionPopupSource
        {
            get { return VContext.InstanceId + "_SOURCE"; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Keys that fail to load or find no data are left out of the group. The source application
        /// and condition collection start empty and are filled by RefreshPage once an application
        /// number is given. If any of the three components is null, nothing is stored and no window
        /// opens.
        /// </summary>
        public Result InitView(ArrayList keys)
        {
            Result myResult = Result.Success;
			
			try
			{
                IProjectApplication projApp = (IProjectApplication)NewComponent(COMPONENTMONIKER);
                IPlanningConditionCollection planCol = (IPlanningConditionCollection)NewComponent(CONDITIONSMONIKER);
                if (projApp != null && planCol != null)
                {
                    // Create the ProjectApplications collection.
                    IProjectApplicationCollection projAppList = (IProjectApplicationCollection)NewComponent(PROJECTCOLLECTIONMONIKER);
                    if (projAppList != null)
                    {
                        IProjectApplication projAppNew;

                        // Fill the collection.
                        foreach (int key in keys)
                        {
                            projAppNew = (IProjectApplication)NewComponent(COMPONENTMONIKER);
                            if (projAppNew != null)
                            {
                                projAppNew.ProjectApplicationKey = key;
                                myResult = projAppNew.LoadByKey();
                                if (myResult.IsSuccess && !myResult.IsNoDataFound)
                                {
                                    projAppList.Add(projAppNew);
                                }
                            } 
                        }

                        this.CompList.Add(projAppList, PROJECTAPPLICATIONS);
                        this.CompList.Add(projApp, BOUNDCOMPONENT);
                        this.CompList.Add(planCol, CONDITIONSCOMPONENT);

                        // Open popup.
                        myResult = OpenModalWindow(this.PageUrl, 630, 466, PAGETITLE);
                    }
                }
			}
			catch(Exception e)
			{
				OpenErrorBox(e);
			}

			return myResult;
		}
		
		/// <summary>
		/// Wraps the base load so an exception is shown in an error box instead of escaping; the
		/// result then stays Success.
		/// </summary>
		protected override Result InitialLoad()
		{
			Result myResult = Result.Success;
			
			try
			{
				myResult = base.InitialLoad();
			}
			catch(Exception e)
			{
				OpenErrorBox(e);
			}
			
			return myResult;
		}

        /// <summary>
        /// A new collection gathers only the selected conditions, so just those are copied rather
        /// than everything listed. Each selected row's gcKey cell is compared with every condition
        /// key, and the first match is added; a row whose key matches no condition adds nothing.
        /// Adding to the applications stops at the first one whose AddNewPlanningConditions fails.
        /// </summary>
        public Result OnCopyConditions()
        {
            Result myResult = Result.Success;

            IPlanningConditionCollection planColNew = (IPlanningConditionCollection)NewComponent(CONDITIONSMONIKER);
            IPlanningConditionCollection planCol = (IPlanningConditionCollection)this.CompList.GetByID(CONDITIONSCOMPONENT);
            IProjectApplicationCollection appCol = (IProjectApplicationCollection)this.CompList.GetByID(PROJECTAPPLICATIONS);

            try
            {
                GridState gs = (GridState)(object)GetControlValueContaining("gPlanConds");
                if (gs != null && planColNew != null && planCol != null && appCol != null)
                {
                    // loop through selected rows
                    foreach (GridState.GridRow gr in gs.SelectedRows)
                    {
                        // find the Planning Condition which matches the GRID row
                        foreach (IPlanningCondition plan in planCol)
                        {
                            // A gcKey value that is not a valid int throws here, and the catch
                            // below shows it in an error box.
                            if (plan.PlanningConditionKey == int.Parse(gr.Cells["gcKey"].Value.ToString()))
                            {
                                // found a row which matched so pass it into the collection
                                myResult = planColNew.Add(plan);
                                break;
                            }
                        }
                    }

                    // Add the selected conditions to every application
                    foreach (IProjectApplication app in appCol)
                    {
                        myResult = app.AddNewPlanningConditions(planColNew);

                        if (!myResult.IsSuccess)
                            break;

                    }

                    // The window closes only when the last result is a success; otherwise it stays
                    // open and that result is returned.
                    if (myResult.IsSuccess)
                    {
                        myResult = this.CloseModalView(true);
                    }
                }
            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }

            return myResult;
        }

        public Result OnCopyConditionsClose()
        {
            Result myResult = Result.Success;
            myResult = this.CloseModalView(true);

            return myResult;
        }

        /// <summary>
        /// After the picked key is written to the calling control, RefreshPage reloads the
        /// condition list and grid for the newly picked application.
        /// </summary>
        public Result PopupClosed(params object[] info)
        {
            Result myResult = Result.Success;

            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                string targetControl = (string)VContext.Session[SessionPopupSource];
                VContext.Session.Remove(SessionPopupSource);

                GridState gs = info[0] as GridState;
                if (gs != null)
                {
                    myResult = SetControlValue(targetControl, Converter.CastToString(gs.SelectedKey));
                    if (myResult.IsSuccess)
                    {
                        // Application was set.  Refresh Page.
                        myResult = RefreshPage();
                    }
                }
            }

            return myResult;
        }

        /// <summary>
        /// Rebuilds the condition list and the grid from the current application number.
        /// </summary>
        public Result OnApplicationChanged()
        {
            Result myResult = Result.Success;

            myResult = RefreshPage();

            return myResult;
        }

        #endregion

        #region Business Methods

        /// <summary>
        /// The order matters. The condition collection is cleared first so conditions from a
        /// previous application do not remain. The application is then loaded by the number in
        /// ebAppNo, and its new planning conditions are loaded into the collection that
        /// OnCopyConditions later reads. Finally the grid is refreshed. If the number is unknown,
        /// the collection stays empty and the grid is not refreshed.
        /// </summary>
        public Result RefreshPage()
        {
            Result myResult = Result.Success;

            IProjectApplication projApp = (IProjectApplication)this.CompList.GetByID(BOUNDCOMPONENT);
            IPlanningConditionCollection planCol = (IPlanningConditionCollection)this.CompList.GetByID(CONDITIONSCOMPONENT);

            if (projApp != null && planCol != null)
            {
                // First, clear the collection.
                myResult = planCol.Clear();
                if (myResult.IsSuccess)
                {
                    // Next, reload the control values.
                    projApp.ApplicationNumber = (string)(object)GetControlValueContaining("ebAppNo");
                    myResult = projApp.LoadByID();
                    if (myResult.IsSuccess && !myResult.IsNoDataFound)
                    {
                        // Finally, refresh the Grid.
                        myResult = projApp.LoadNewPlanningConditions(ref planCol);
                        GridState gs = (GridState)(object)GetControlValueContaining("gPlanConds");
                        if (gs != null)
                        {
                            // reload the grid
                            myResult = gs.Refresh(true);
                        }
                    }
                }
            }

            return myResult;
        }
        #endregion

        #region UI Events

        /// <summary>
        /// The source control ID is saved before the child applet opens, so PopupClosed knows which
        /// control to fill.
        /// </summary>
        public Result ProjApplicationsPopup()
        {
            Result myResult = Result.Success;
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            myResult = CallChildApplet("Welririx.CDR.Project.ProjApplicationsPopupApplet", new EventDelegate(PopupClosed), true);
            return myResult;
        }
        #endregion

        #region Cleanup

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
        }

        #endregion
    }
}
