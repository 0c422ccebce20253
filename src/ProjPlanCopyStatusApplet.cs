/*
 * Drives the modal plan-copy status popup for a project application. InitView registers the
 * application and its PlanCopies collection in the component list and opens the page. InitialLoad
 * then trims the grid's add and delete abilities and a hidden column according to the user's
 * access rights for the application's type and status. The add, delete and log handlers reach the
 * data through those registered components, and RefreshStatusGrid reloads the collection from
 * storage and redraws the grid after a change.
 */
using System;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.SystemAdmin;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.CDR;

namespace Welririx.CDR.Project
{	
	public class ProjPlanCopyStatusApplet : ChildVisualApplet
	{
		#region Constants
		private const string APPLICATION = "ProjectApplication";
        private const string PLANCOPIES = "PlanCopies";
        private const string WINDOW_TITLE = "Plan Copy Status";
		// Needed for the new PlanCopy component
		private const string PLANCOPYMONIKER = "Welririx.CDR.Project.PlanCopy";
		#endregion

		/// <summary>
		///		Constructor
		/// </summary>
		public ProjPlanCopyStatusApplet()
			: base()
		{
		}

		#region Properties

		/// <summary>
		/// Must set page path here (run time error otherwise)
		/// </summary>
		protected override string PageUrl
		{
			get
			{
                return PagePath + "/ProjPlanCopyStatus.aspx";
			}
		}

        /// <summary>
        /// Per-instance state key: InstanceId plus "_SOURCE", removed again in
        /// CleanUpStateSettings.
        /// </summary>
        protected string SessionPopupSource
        {
            get
            {
                return ((Context)VContext).InstanceId + "_SOURCE";
            }
        }
		#endregion

		#region Overridden Methods

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();
            ClearStateValue(SessionPopupSource);
        }

		protected override Result SetDefaultValues()
		{
			Result myResult = Result.Success; 

			try
			{
				// Must set base first!
				myResult = base.SetDefaultValues();
			}
			catch (Exception err)
			{
				OpenErrorBox(err);
			}

			return myResult;
		}

        /// <summary>
        /// Applies one restriction to the gPlanCopy grid: 1 hides the tenth column permanently, 2
        /// turns off adding, and 3 turns off deleting. Other flags, or a missing grid, change
        /// nothing. Exceptions are shown in an error box, and the result is always Success.
        /// </summary>
        private Result DisableGridControl(int flag)
        {
            Result result = Result.Success;
            try
            {
                Grid grid = (Grid)FindControl("gPlanCopy");
                if (grid != null)
                {
                    switch (flag)
                    {
                        case 1:
                            grid.Columns[9].HideAlways = true;
                            break;
                        case 2:
                            grid.CanAdd = false;
                            break;
                        case 3:
                            grid.CanDelete = false;
                            break;
                    }
                }
            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }
            return result;
        }

        /// <summary>
        /// Makes three independent checks, for the log column, add and delete. Each passes
        /// HaveAccRight one right path built from the application type and one built from the
        /// status code. Each false answer calls DisableGridControl with the matching flag, so a
        /// user may lose any combination of the three.
        /// </summary>
        private Result SetGridAccess(string appType, string appStatus)
        {
            Result result = Result.Success;

            Boolean enabled = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appType + "/Application/View Application/View Plan Copy/Status/Plan Copy/Plan Copy Log/Plan Copy Log",
                "CDR/Project/Status Codes/Application/View Application/View Plan Copy/Status/Plan Copy/Plan Copy Log/View/Status/" + appStatus);
            if (!enabled)
            {
                DisableGridControl(1);
            }

            enabled = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appType + "/Application/View Application/View Plan Copy/Status/Plan Copy/Add",
                "CDR/Project/Status Codes/Application/View Application/View Plan Copy/Status/Plan Copy/Add/Status/" + appStatus);
            if (!enabled)
            {
                DisableGridControl(2);
            }

            enabled = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + appType + "/Application/View Application/View Plan Copy/Status/Plan Copy/Delete",
                "CDR/Project/Status Codes/Application/View Application/View Plan Copy/Status/Plan Copy/Delete/Status/" + appStatus);
            if (!enabled)
            {
                DisableGridControl(3);
            }
            

            return result;
        }


		/// <summary>
		///		This function is called for the initial load event of the page 
		/// </summary>
		/// <returns> Result: as an object of the outcome of the InitialLoad()</returns>
		protected override Result InitialLoad()
		{
			Result myResult = Result.Success;

			myResult = base.InitialLoad();

			// The access checks need the application registered by InitView under APPLICATION;
			// without it, no restriction is applied.
			IProjectApplication ProjApp = (IProjectApplication)CompList.GetByID(APPLICATION);
			if (ProjApp != null)
			{
				SetGridAccess(ProjApp.ApplicationType.ApplicationType, ProjApp.ProjectApplicationStatus.Code);
			}

	
			return myResult;
		}

		/// <summary>
		///		InitView
		/// </summary>
		/// <returns> Result: as an object of the outcome of the InitView()</returns>
        public override Result InitView(object projApplication) {
            Result myResult = Result.Success;
            
            try
            {
                // The same PlanCopies object is registered, so the grid and the application share
                // one collection and a reload through the application shows in the grid. The popup
                // is 900 by 246.
                IPlanCopyCollection planCopies = ((IProjectApplication)projApplication).PlanCopies;
                CompList.Add((IComponent)((IProjectApplication)projApplication).PlanCopies, PLANCOPIES);
                CompList.Add((IComponent)((IProjectApplication)projApplication), APPLICATION);

                if (myResult.IsSuccess)
                {
                    myResult = OpenModalWindow(PageUrl, 900, 246, WINDOW_TITLE);
                }
            }
            catch (Exception err)
            {
                OpenErrorBox(err);
            }

            return myResult;
        }

		#endregion

		#region Public Methods

		/// <summary>
		/// Empties the application's plan-copy collection, points it at the application's key and
		/// loads it again. The grid state is refreshed only when the load succeeds. Nothing happens
		/// without grid state or a registered application, and the load result is returned.
		/// </summary>
		public Result RefreshStatusGrid(params object[] vals)
		{
			Result result = Result.Success;

			GridState gPlanCopies = (GridState)GetControlValue("gPlanCopy");
			if (gPlanCopies != null)
			{
				IProjectApplication projApp = (IProjectApplication)CompList.GetByID(APPLICATION);
				
				if (projApp != null)
				{
					projApp.PlanCopies.Clear();
					((IPlanCopyCollection)projApp.PlanCopies).ProjectApplication = projApp.ProjectApplicationKey;
					result = projApp.PlanCopies.Load();
                    
					if (result.IsSuccess)
					{
						gPlanCopies.Refresh(true);
					}
				}
			}
			return result;
		}

		public Result OnAddPlanCopy()
		{
			Result myResult = Result.Success;

			IProjectApplication projApp = (IProjectApplication)CompList.GetByID(APPLICATION);
			if (projApp != null)
			{
				// RefreshStatusGrid is handed to the add applet as its event delegate, together
				// with the application as its argument.
				myResult = CallChildApplet("Welririx.CDR.Project.ProjPlanCopyAddApplet", new Welririx.UI.Web.Events.EventDelegate(RefreshStatusGrid), new object[] { projApp });
			}
			return myResult;
		}

		// Needed for the new PlanCopy Component
        public Result OnDeletePlanCopy()
        {
            Result myResult = Result.Success;
            GridState gState = (GridState)GetControlValue("gPlanCopy");

            // Acts on DeletedKeys[0] from the grid state. It loads a fresh plan-copy component by
            // that key, deletes it through DeletePlanCopy, and reloads the grid when the delete
            // succeeds. An int.Parse failure on the key is not caught here.
            if (gState != null && gState.DeletedKeys.Count > 0)
            {
                int deleteKey = int.Parse(gState.DeletedKeys[0].ToString());
                IPlanCopy component = (IPlanCopy)NewComponent(PLANCOPYMONIKER);

                if (component != null)
                {
                    component.PlanCopyKey = deleteKey;
                    myResult = component.Load();
                    if (myResult.IsSuccess)
                    {
                        // A successful load that found no row deletes nothing and returns the load
                        // result.
                        if (!myResult.IsNoDataFound)
                        {
                            myResult = component.DeletePlanCopy();
                            if (myResult.IsSuccess)
                            {
                                RefreshStatusGrid();
                            }
                        }
                    }
                }
            }
            return myResult;
        }

        public Result OnLogHistory(object key)
        {
            Result result = Result.Success;
            // The clicked row's key goes straight to the log applet with no callback, so this grid
            // is not refreshed afterwards.
            result = CallChildApplet("Welririx.CDR.Project.ProjPlanCopyLogApplet", null, key);
            return result;
        }

		public Result OnClosePlanCopy()
		{
			Result myResult = Result.Success; 

			// NOTES: BusinessProcess close modal does not return Result!
			myResult = CloseModalView();

			return myResult;
		}

		#endregion



	}
}
