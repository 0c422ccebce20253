/*
 * Drives the "Remove From Group" popup, which deletes the links between one project application
 * and the application groups selected in a grid. SetDefaultValues registers an empty
 * ProjectApplication component. InitView loads it by the passed key, keeps that key in state and
 * opens the page. OnRemoveFromApplicationGroup reloads the application from the saved key,
 * collects the selected group keys through GetMultipleGroupKeys, deletes one ApplicationGroupLink
 * per key and closes the popup. CleanUpStateSettings removes the saved key.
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

namespace Welririx.CDR.Project
{
    public class ProjRemoveFromGroupApplet : ChildVisualApplet
	{
		#region Constants

        private const string m_Project = "ProjectApplication"; 

		#endregion

		#region Constructors

		/// <summary>
		///		Constructor
		/// </summary>
		public ProjRemoveFromGroupApplet() : base()
		{
		}

		#endregion

		#region Properties

		/// <summary>
		/// Must set page path here (run time error otherwise)
		/// </summary>
		protected override string PageUrl
		{
			get
			{
				return PagePath +"/ProjRemoveFromGroup.aspx";
			}
		}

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
            // ApplicationKey is written by InitView and read by OnRemoveFromApplicationGroup, so
            // clearing it ends that hand-off.
            ClearStateValue("ApplicationKey");

         }

		protected override Result SetDefaultValues()
		{
			Result myResult = Result.Success; 

			try
			{
				// Must set base first!
				myResult = base.SetDefaultValues();

                // The component is created for the current user, and InitView and the remove
                // handler reuse this one instance, reloading it by key each time.
                IProjectApplication component = (IProjectApplication)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, CurrentUser);

                if (component != null)
                {
                    CompList.Add(component, m_Project);
                }


			}
			catch (Exception err)
			{
				OpenErrorBox(err);
			}

			return myResult;
		}

        protected override Result InitialLoad()
        {
            Result myResult = Result.Success;

            myResult = base.InitialLoad();

            return myResult;
        }

		/// <summary>
		///		InitView
		/// </summary>
		/// <returns> Result: as an object of the outcome of the InitView()</returns>
        public override Result InitView(object oKey)
        {
            Result myResult = Result.Success;

            try
            {
                IProjectApplication projapp = (IProjectApplication)CompList.GetByID(m_Project);

                if (projapp != null)
                {

                    // oKey must be a boxed int; any other type throws InvalidCastException, the
                    // catch shows it, and no window opens. The key is saved because the remove
                    // handler reloads the application from it.
                    int appKey = (int)oKey;
                    this.SaveStateValue("ApplicationKey", appKey);
                    projapp.ProjectApplicationKey = appKey;
                    projapp.LoadByKey();
                    myResult = OpenModalWindow(PageUrl, 650, 446, "Remove From Group");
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

        public Result OnRemoveFromApplicationGroup()
        {
            Result result = Result.Success;
            GridState gridState = (GridState)GetControlValueContaining("gApplicationGroups");

            if (gridState != null)
            {
                if (gridState.SelectedRows.Count > 0)
                {
                    // This relies on InitView having saved ApplicationKey; the application is
                    // reloaded because the link deletes need its Application key.
                    int[] groupKeys = GetMultipleGroupKeys();
                    int appKey = (int)GetStateValue("ApplicationKey");
                    IProjectApplication ProjectApp1 = null;

                    ProjectApp1 = (IProjectApplication)CompList.GetByID(m_Project);
                    ProjectApp1.ProjectApplicationKey = appKey;
                   ProjectApp1.LoadByKey();
                     
                                    

                        foreach (int groupKey in groupKeys)
                        {

                            IApplicationGroupLink obj = (IApplicationGroupLink)NewComponent("Welririx.CDR.ApplicationGroupLink");
                            if (obj != null)
                            {
                                // Links are keyed by the underlying Application's ApplicationKey,
                                // not ProjectApplicationKey, so the application must be loaded
                                // first.
                                obj.Application.ApplicationKey = ProjectApp1.Application.ApplicationKey;
                                obj.ApplicationGroup.ApplicationGroupKey = groupKey;
                                obj.LoadByKey();
                                result += obj.DeleteApplicationGroupLink();
                            }
                        }
                    }
                }
            

            // The popup closes in every case, and CloseModalView's result is returned instead of
            // the combined delete results.
            return CloseModalView();
        }
        /// <summary>
        /// Looks up the grid state whose name contains "gApplicationGroups", then re-reads it by
        /// its exact ID. It returns one key per selected row, or null when nothing is selected. A
        /// row with no bound key cell leaves its slot at 0.
        /// </summary>
        private int[] GetMultipleGroupKeys()
        {
            int[] CKeys = null;
            int IND = 0;
            GridState gridState = (GridState)GetControlValueContaining("gApplicationGroups");
            string ID = gridState.ID;
            GridState gridstate = GetControlValue(ID) as GridState;

            if (gridstate != null)
            {
                if (gridstate.SelectedRows.Count > 0)
                {
                    CKeys = new int[gridstate.SelectedRows.Count];
                    foreach (GridState.GridRow gridRow in gridstate.SelectedRows)
                    {
                        int rowKey = 0;
                        foreach (GridState.GridCell cell in gridRow.Cells)
                        {
                            if (cell.Column.ID != null)
                            {
                                // Only the first cell bound to
                                // ApplicationGroup.ApplicationGroupKey is taken per row. Three
                                // selected rows holding 12, 40 and 7 give [12, 40, 7].
                                if (cell.Column.Bind.CompareTo("ApplicationGroup.ApplicationGroupKey") == 0)
                                {
                                    CKeys[IND] = (int.Parse(cell.Value.ToString()));
                                    IND = IND + 1;
                                    break;
                                }
                            }
                        }
                    }

                    

                }
            }
            return CKeys;
        }
        
        #endregion



	}
}
