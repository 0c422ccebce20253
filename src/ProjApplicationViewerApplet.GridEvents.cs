/*
 * Handles the grid, button and child-applet events of a project application viewer applet. Most
 * handlers fetch the project application from CompList under m_APPL. They read keys from a grid's
 * selected or deleted rows, then either act on the business objects directly or open a child
 * applet through CallChildApplet. The EventDelegate passed with each child call runs when that
 * child closes, and it reloads the application, a collection or a grid. The shared state is the
 * CompList entry, the grids' GridState objects, saved state values and one session entry that ties
 * the condition-type popup back to the control that opened it.
 */
using System;
using System.Web.UI;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.Resources;
using Welririx.CDR;

namespace Welririx.CDR.Project
{
    /// <summary>
    /// This applet will allow the user to search for and accept valid applications.
    /// </summary>
    public partial class ProjApplicationViewerApplet : ApplicationViewerBaseApplet
    {
        #region : Inspection Methods :

        /// <summary>
        /// Gets the inspection keys for the selected rows in the inspection grid.
        /// </summary>
        /// <returns>An integer array of keys, or null.</returns>
        private int[] GetMultipleInspectionKeys()
        {
            // arrKeys stays null when the decorated name, the grid state or the selection is
            // missing, so callers test for null rather than for an empty array.
            int[] arrKeys = null;
            int c = 0;
            // GetDecoratedName turns the grid ID into the control name that GetControlValue looks
            // up.
            string s = this.GetDecoratedName("gInspections");

            if (s != null)
            {
                GridState gs = GetControlValue(s) as GridState;

                if (gs != null && gs.SelectedRows.Count > 0)
                {
                    // The array has one slot per selected row, and the slots are filled in the
                    // order the rows are enumerated.
                    arrKeys = new int[gs.SelectedRows.Count];

                    foreach (GridState.GridRow row in gs.SelectedRows)
                    {
                        foreach (GridState.GridCell cell in row.Cells)
                        {
                            // Only the first cell bound to InspectionKey is taken from each row,
                            // and break moves on to the next row. For example, two selected rows
                            // holding 12 and 40 give {12, 40}, while a row with no such cell
                            // leaves its slot at 0.
                            if (cell.Column.ID != null && cell.Column.Bind.CompareTo("InspectionKey") == 0)
                            {
                                // int.Parse throws FormatException when the cell value is blank or
                                // not numeric.
                                arrKeys[c] = int.Parse(cell.Value.ToString());
                                c++;
                                break;
                            }
                        }
                    }
                }
            }
            return arrKeys;
        }

        #endregion

        #region : Review Methods :

        /// <summary>
        /// Calls the applet that will allow review results to be recorded.
        /// </summary>
        /// <returns>A result.</returns>
        public Result OnRecordReviewResults()
        {
            Result res = Result.Success;

            // A null array means nothing was selected in the reviews grid, and that case goes to
            // the message box below.
            int[] keys = GetMultipleReviewKeys();
            if (keys != null)
            {
                // One selected review opens the single-record applet with a scalar key, and
                // several open the group applet with the whole key array. Both call
                // OnUpdateReviewGrid when they close.
                if (keys.Length == 1)
                {
                    CallChildApplet("Welririx.CDR.Project.ProjReviewRecordResultApplet", new EventDelegate(OnUpdateReviewGrid), new object[] { keys[0] });
                }
                else
                {
                    CallChildApplet("Welririx.CDR.Project.ProjReviewRecordResultGroupApplet", new EventDelegate(OnUpdateReviewGrid), new object[] { keys });
                }
            }
            else
            {
                // The message text comes from the localized resource NoRowsSelectedInGrid.
                this.OpenMessageBox(this.LoadLocalString("NoRowsSelectedInGrid"));
            }
            return res;
        }            

        /// <summary>
        /// Updates the review grid, uses the passed in bool to determine whether to reload the application or not.
        /// </summary>
        /// <param name="vals">The passed in vals. (bool)(vals[0])</param>
        /// <returns>A result.</returns>
        public Result OnUpdateReviewGrid(params object[] vals)
        {
            Result res = Result.Success;

            // The closing child passes true as its first value to ask for a refresh. False or an
            // empty array leaves the grid and the application untouched, and a first value that is
            // not a bool makes the cast throw.
            if (vals.Length > 0 && ((bool)vals[0] == true))
            {
                if (res.IsSuccess)
                {
                    GridState gs = (GridState)GetControlValContaining(GetDecoratedName("gReviews"));
                    if (gs != null)
                    {
                        // Selections are cleared before the reviews are reloaded. res is then
                        // overwritten by the Refresh result, so only the refresh outcome decides
                        // whether the application reload below runs.
                        res = gs.ClearSelections();

                        // The application is cast from the CompList entry under m_APPL, and its
                        // Reviews collection is reloaded from the store before the grid is
                        // redrawn.
                        IProjectApplication pa = (IProjectApplication) CompList.GetByID(m_APPL);
                        //Should be able to do a load instead of LoadByKey to get the latest reviews from the database.
                        pa.Reviews.Load();

                        //So that the grid new data doesn't get saved over on a refresh need to skip the load.
                        res = gs.Refresh(true);
                    }
                }

                // The application reload runs only after a successful grid refresh, and its result
                // is added to res.
                if (res.IsSuccess)
                {
                    res += OnApplicationReload();
                }
            }
            return res;
        }

        /// <summary>
        /// Gets the primary key for a review.
        /// </summary>
        /// <returns>An integer array of keys.</returns>
        private int[] GetMultipleReviewKeys()
        {
            int[] arrKeys = null;
            int c = 0;
            // Works like GetMultipleInspectionKeys, but on the reviews grid and its ReviewKey
            // column.
            string s = this.GetDecoratedName("gReviews");

            if (s != null)
            {
                GridState gs = GetControlValue(s) as GridState;

                if (gs != null && gs.SelectedRows.Count > 0)
                {
                    arrKeys = new int[gs.SelectedRows.Count];

                    foreach (GridState.GridRow row in gs.SelectedRows)
                    {
                        foreach (GridState.GridCell cell in row.Cells)
                        {
                            // Each selected row contributes at most one ReviewKey, and a row
                            // without that column leaves its slot at 0.
                            if (cell.Column.ID != null && cell.Column.Bind.CompareTo("ReviewKey") == 0)
                            {
                                arrKeys[c] = int.Parse(cell.Value.ToString());
                                c++;
                                break;
                            }
                        }
                    }

                }

            }

            return arrKeys;

        }

        #endregion

        #region : Bond Methods :

        /// <summary>
        /// Removes the selected bonds from the application.
        /// </summary>
        /// <returns>A result.</returns>
        public Result OnRemoveBond()
        {
            Result res = Result.Success;

            // GetControlValueContaining finds the bonds grid by partial name, and it yields null
            // when no grid matches, which skips all work.
            GridState gs = (GridState)this.GetControlValueContaining("grBonds");
            if (gs != null)
            {
                // One bond component is reused for every deleted key: the key is set and LoadByKey
                // runs before each delete.
                IBondApplication bondApp = (IBondApplication)this.NewComponent("Welririx.CDR.BondApplication");
                IProjectApplication pa = (IProjectApplication)this.CompList.GetByID(m_APPL);
                if (bondApp != null)
                {
                    foreach (int key in gs.DeletedKeys)
                    {
                        bondApp.BondApplicationKey = key;
                        bondApp.LoadByKey();
                        // res is replaced on each pass, so the returned result reflects only the
                        // last key processed.
                        res = bondApp.DeleteBondApplication();
                        // This one result code from DeleteBondApplication triggers the localized
                        // ApplicationUsedByTransaction message. Other failures pass back in res
                        // without a message.
                        if (res.Code == 2319996)
                        {
                            string app;
                            app = "ApplicationUsedByTransaction";
                            // The resource key doubles as the ref target, so on success app holds
                            // the localized text. On failure no box opens and res carries the
                            // failure.
                            res = this.LoadLocalString(ref app, app);
                            if (res.IsSuccess)
                            {
                                this.OpenMessageBox(app);
                            }                            
                        }
                    }
                }
                // The application is reloaded after the deletes, whether or not they succeeded, so
                // its bond data matches the store before the grid refreshes.
                if (pa != null)
                {
                    pa.LoadByKey();
                }
                // The Refresh result is discarded, so it does not affect the returned res.
                gs.Refresh(true);
            }

            return res;
        }

        #endregion

        #region : Model Methods :

        /// <summary>
        /// Updates the model.
        /// </summary>
        /// <param name="obj">Ignored.  Required by the EventDelegate.</param>
        /// <returns>A result.</returns>
        public Result UpdateModel(params object[] obj)
        {
            Result res = Result.Success;

            // The application reload and the model grid repopulation are both added into res with
            // +=, so a failure in either shows in the result.
            IProjectApplication pa = (IProjectApplication)this.CompList.GetByID(m_APPL);
            if (pa != null)
            {
                res += pa.LoadByKey();
            }

            res += this.PopulateModelGrid();

            return res;
        }

        #endregion

        #region : Detail Methods :

        /// <summary>
        /// Updates the details grid.
        /// </summary>
        /// <param name="val">Ignored.  Required by the EventDelegate.</param>
        /// <returns>A result.</returns>
        public Result UpdateDetailsGrid(params object[] val)
        {
            Result res = Result.Success;

            // The details grid is refreshed if found. The method returns Success whatever Refresh
            // reports.
            GridState gs = FindGridState("gridApplicationDetails");
            if (gs != null)
            {
                gs.Refresh(true);
            }
            return res;
        }

        /// <summary>
        /// Adds a new detail. 
        /// </summary>
        /// <returns>A result.</returns>
        public Result OnAddDetail()
        {
            Result res = Result.Success;
            IProjectApplication pa = (IProjectApplication)this.CompList.GetByID(m_APPL);
            if (pa != null)
            {
                // The popup receives the application type key, the current status code and true.
                // When it closes, DetailPopupClosed reads the chosen detail type key from the
                // third returned value.
                res = this.CallChildApplet("Welririx.CDR.Project.ProjApplicationDetailsPopupApplet", new EventDelegate(DetailPopupClosed), new object[] { pa.ApplicationType.ApplicationTypeKey, pa.ProjectApplicationStatus.Code, true });
            }
            else
            {
                // A missing application is reported as a Critical result instead of opening the
                // popup.
                res = new Result(this, 1, ResultSeverity.Critical, "Building Application came from CompList as null.");
            }
            return res;
        }
        
        /// <summary>
        /// Deletes the selected detail record.
        /// </summary>
        /// <param name="gs">The grid state.</param>
        /// <returns>A result.</returns>
        protected override Result DeleteGridRows(GridState gs)
        {
            Result res = Result.Success;
            // Only grids whose ID contains gridApplicationDetails get the per-key access checks;
            // any other grid goes straight to the base implementation.
            if (gs.ID.IndexOf("gridApplicationDetails") != -1)
            {
                foreach (int key in gs.DeletedKeys)
                {
                    // A fresh detail component is created for each deleted key, and its fields are
                    // loaded from the store before the checks.
                    IApplicationDetail det = (IApplicationDetail)this.NewComponent("Welririx.CDR.Project.ApplicationDetail");
                    det.ApplicationDetailKey = key;
                    res = det.LoadByKey();
                    if (res.IsSuccess)
                    {
                        // Access ids 0 and 1 skip the path lookup and go directly to the refusal
                        // message in the else branch.
                        int accessID = det.ApplicationDetailType.AccessItem.AccessId;
                        if (accessID != 0 && accessID != 1)
                        {
                            IList<string> pathList;
                            // GetAccessPath fills pathList through the out parameter, and the list
                            // is used only when pathRes succeeds.
                            Result pathRes = this.CurrentUser.GetAccessPath(accessID, out pathList);
                            if (pathRes.IsSuccess)
                            {
                                //Remove last entry from path list.
                                int count = pathList.Count - 1;
                                // The last path entry is replaced with Delete. For example, a
                                // four-entry path keeps its first three entries and gets Delete as
                                // the fourth.
                                pathList.RemoveAt(count);
                                //Add access level.
                                pathList.Add("Delete");
                                //Do the check.
                                if (this.CurrentUser.HasAccess(pathList))
                                {
                                    // A second check requires delete rights for the application's
                                    // current status code. Both checks must pass before the row is
                                    // deleted.
                                    if (this.CurrentUser.HasAccess(new string[] { "CDR", "Project", "Status Codes", "Application Detail", "Delete", "Status", det.ProjectApplication.ProjectApplicationStatus.Code}))
                                    {
                                        // base.DeleteGridRows receives the whole grid state, once
                                        // for each key that passes. continue skips the refusal
                                        // message for that key.
                                        res += base.DeleteGridRows(gs);
                                        continue;
                                    }
                                }
                                // Reached when either access check fails. The localized refusal,
                                // formatted with the detail type description, is set as the grid's
                                // validation message.
                                string s = "";
                                res += this.LoadLocalString(ref s, "ApplDetailsNoDeleteAccess", new string[] { det.ApplicationDetailType.Description });
                                this.SetValidationMessage(gs.ID, s);
                            }
                            else
                            {
                                // When the path lookup fails, only a message box is shown and the
                                // key is skipped without a validation message.
                                this.OpenMessageBox("There was an error getting the access path from the access id.");
                            }
                        }
                        else
                        {
                            string s = "";
                            res += this.LoadLocalString(ref s, "ApplDetailsNoDeleteAccess", new string[] { det.ApplicationDetailType.Description });
                            this.SetValidationMessage(gs.ID, s);
                        }
                    }
                }
                // The grid is refreshed once after every key has been processed, on both the
                // allowed and the refused paths.
                gs.Refresh(true);
            }
            else
            {
                res = base.DeleteGridRows(gs);
            }
            
            return res;
        }

        /// <summary>
        /// Updates the detail grid based on the selected grid.
        /// </summary>
        /// <param name="val">Ignored.  Required by the EventDelegate.</param>
        /// <returns>A result.</returns>
        public Result DetailZoomClosed(params object[] val)
        {
            Result res = Result.Success;

            IProjectApplication pa = (IProjectApplication)this.CompList.GetByID(m_APPL);
            if (pa != null)
            {
                // The application's details are reloaded from the store first, and the full
                // application reload runs only if that load succeeded.
                res = pa.Details.Load();
                if (res.IsSuccess)
                {
                    res += this.OnApplicationReload(null);
                }
            }
            return res;
        }

        /// <summary>
        /// Updates the detail grid based on the selected grid.
        /// </summary>
        /// <param name="val">Ignored.  Required by the EventDelegate.</param>
        /// <returns>A result.</returns>
        public Result DetailPopupClosed(params object[] val)
        {
            Result res = Result.Success;
            int key;

            GridState gs = FindGridState("gridApplicationDetails");
            // Needs the details grid, at least three returned values and a non-empty third value.
            // For example, {a, b, "57"} gives key 57, and an empty third value does nothing.
            if (gs != null && val.Length > 2 && val[2].ToString().Length > 0)
            {

                // The flag becomes true when an existing detail already has this type, and the
                // insert below happens only when no match was found. A detail type is therefore
                // added at most once per application here.
                bool unique = false;
                key = int.Parse(val[2].ToString());
                //check if the detail already exists
                IProjectApplication pa = (IProjectApplication)CompList.GetByID("ProjectApplication");
                foreach(IApplicationDetail det in pa.Details)
                {
                    if(det.ApplicationDetailType.ApplicationDetailTypeKey == key)
                    {
                        unique = true;
                        break;
                    }
                }

                if (!unique)
                {
                    // The new detail gets the chosen type key and the parent application key.
                    // After a successful AddApplicationDetail it is added to the in-memory Details
                    // collection, so the refreshed grid shows it without reloading the
                    // application.
                    IApplicationDetail dtl = (IApplicationDetail)NewComponent("Welririx.CDR.Project.ApplicationDetail");
                    dtl.ApplicationDetailType.ApplicationDetailTypeKey = key;
                    dtl.ProjectApplication.ProjectApplicationKey = pa.ProjectApplicationKey;
                    res = dtl.AddApplicationDetail();
                    if (res.IsSuccess)
                    {
                        pa.Details.Add(dtl);
                        gs.Refresh(true);
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Deletes the selected details.
        /// </summary>
        /// <returns>A result.</returns>
        public Result OnDeleteDetail(params object[] obj)
        {
            Result res = Result.Success;

            GridState gs = (GridState)this.GetControlValueContaining("gridApplicationDetails");
            if (gs != null)
            {
                // One detail component is reused for every deleted key, and its key is reset
                // before each LoadByKey.
                IApplicationDetail det = (IApplicationDetail)this.NewComponent("Welririx.CDR.Project.ApplicationDetail");
                if (det != null)
                {
                    IProjectApplication pa = (IProjectApplication)this.CompList.GetByID(m_APPL);
                    if (pa != null)
                    {
                        foreach (int key in gs.DeletedKeys)
                        {
                            det.ApplicationDetailKey = key;
                            // Results are added with +=, so once one load fails, res stays failed
                            // and every later key skips the checks below.
                            res += det.LoadByKey();

                            // Keys with no stored record are skipped. Access ids 0 and 1 reach no
                            // branch here, so nothing happens for them in this method.
                            if (res.IsSuccess && !res.IsNoDataFound)
                            {
                                int accessID = det.ApplicationDetailType.AccessItem.AccessId;
                                if (accessID != 0 && accessID != 1)
                                {
                                    IList<string> pathList;
                                    Result pathRes = this.CurrentUser.GetAccessPath(accessID, out pathList);
                                    if (pathRes.IsSuccess)
                                    {
                                        //Remove last entry from path list.
                                        int count = pathList.Count - 1;
                                        pathList.RemoveAt(count);
                                        //Add access level.
                                        pathList.Add("Delete");
                                        //Do the check.
                                        if (this.CurrentUser.HasAccess(pathList))
                                        {
                                            // The status check here uses the application fetched
                                            // under m_APPL, with the same path as in
                                            // DeleteGridRows.
                                            if (this.CurrentUser.HasAccess(new string[] { "CDR", "Project", "Status Codes", "Application Detail", "Delete", "Status", pa.ProjectApplicationStatus.Code }))
                                            {
                                                // This calls the DeleteGridRows override above,
                                                // which repeats the access checks for every deleted
                                                // key. break ends this loop because that call works
                                                // through all of the grid's deleted keys itself.
                                                res += this.DeleteGridRows(gs);
                                                break;
                                            }
                                            else
                                            {
                                                // On refusal, the details are reloaded and the grid
                                                // refreshed before the localized refusal message is
                                                // set. The message is set only if loading the text
                                                // succeeded.
                                                pa.Details.LoadByKey();
                                                gs.Refresh(true);
                                                string s1 = null;
                                                res += this.LoadLocalString(ref s1, "ApplDetailsNoDeleteAccess", new string[] { det.ApplicationDetailType.Description });
                                                if (res.IsSuccess)
                                                {
                                                    res += this.SetValidationMessage(gs.ID, s1);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            // Refused by the type-level check: same reload,
                                            // refresh and message as the status refusal.
                                            pa.Details.LoadByKey();

                                            gs.Refresh(true);

                                            string s1 = null;
                                            res += this.LoadLocalString(ref s1, "ApplDetailsNoDeleteAccess", new string[] { det.ApplicationDetailType.Description });
                                            if (res.IsSuccess)
                                            {
                                                res += this.SetValidationMessage(gs.ID, s1);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A failed path lookup is handled the same way as a
                                        // refusal, and the key is not deleted.
                                        pa.Details.LoadByKey();

                                        gs.Refresh(true);

                                        string s1 = null;
                                        res += this.LoadLocalString(ref s1, "ApplDetailsNoDeleteAccess", new string[] { det.ApplicationDetailType.Description });
                                        if (res.IsSuccess)
                                        {
                                            res += this.SetValidationMessage(gs.ID, s1);
                                        }
                                    }
                                }
                                 
                            }
                        }
                    }
                    else
                    {
                        // Reported as Critical when no application is in CompList, and no keys are
                        // processed.
                        res = new Result(this, 1, ResultSeverity.Critical, "Building Application came from CompList as null.");
                    }
                }
            }
            return res;
        }

        /// <summary>
        /// Displays the edit details screen.
        /// </summary>
        /// <returns>A result.</returns>
        public Result OnEditDetail()
        {
            Result res = Result.Success;
            IProjectApplication pa = (IProjectApplication)this.CompList.GetByID(m_APPL);
            if (pa != null)
            {
                // The child receives a single argument, an ArrayList holding the type's detail
                // types and a new ApplicationDetailType. Object initializers give that new type
                // the current user and the application's type key. UpdateDetailsGrid refreshes the
                // details grid when it closes.
                this.CallChildApplet("Welririx.CDR.Project.ProjApplicationDetailApplet", new EventDelegate(this.UpdateDetailsGrid), new object[] { new ArrayList { pa.ApplicationType.ApplicationDetailTypes, new ApplicationDetailType { CurrentUser = this.CurrentUser, ApplicationType = { ApplicationTypeKey = pa.ApplicationType.ApplicationTypeKey } } } });
            }
            return res;
        }

        #endregion

        #region : Fee Methods :

        /// <summary>
        /// Opens the fee create applet.
        /// </summary>
        /// <returns>A result.</returns>
        public Result OnFeeAddRow()
        {
            Result res = Result.Success;
            IProjectApplication pa = (IProjectApplication)this.CompList.GetByID(m_APPL);
            // Applications with a key of 1 or less do not open the fee applet, and the method
            // returns Success.
            if (pa != null && pa.ProjectApplicationKey > 1)
            {
                res = this.CallChildApplet("Welririx.CDR.Project.ProjFeeCreateApplet", new EventDelegate(OnFeeCreateReturn), new object[] { pa.ProjectApplicationKey });
            }
            return res;
        }

        /// <summary>
        /// Gets the return result from a call to the ProjFeeCreate applet.
        /// </summary>
        /// <param name="keys">Param holding the return result where keys[0]</param>
        /// <returns>Result</returns>
        public Result OnFeeCreateReturn(params object[] keys)
        {
            Result res = Result.Success;
            string action = "";
            // A null or empty argument array returns at once without a reload.
            if (keys == null || keys.Length == 0)
            {
                return res;
            }
            else
            {
                action = keys[0].ToString();
            }
            // The child returning Close means nothing changed, so the method returns without
            // reloading.
            if (action.CompareTo("Close") == 0) { return res;}

            IProjectApplication pa = (IProjectApplication)this.CompList.GetByID(m_APPL);
            // Any other first value reloads the application, but only when the key of
            // pa.Application exceeds 1.
            if (pa != null && pa.Application.ApplicationKey > 1)
            {
                this.ReloadApplication();
            }
            return res;
        }

        #endregion

        #region : Condition Methods :

        #region Helper Method:  DoAddOrUpdateCondition(int nAction)
        /// <summary>
        /// Builds a condition from the gConditions editor values for nAction. A value equal to
        /// m_nActionUpd updates an existing condition, and any other value adds a new one to the
        /// application.
        /// </summary>
        private Result DoAddOrUpdateCondition(int nAction)
        {
            Result rslt = Result.Success;
            IConditionType cndType = (IConditionType)NewComponent("Welririx.CDR.Project.ConditionType");
            ICondition newCondition = (ICondition)NewComponent("Welririx.CDR.Project.Condition");

            string grdName = "gConditions";

            IProjectApplication pa = (IProjectApplication)CompList.GetByID(m_APPL);
            if (pa != null)
            {

                // Each field is read by its column bind name through GetGridCellData for the given
                // action.
                string conType = GetGridCellData("ConditionType.ConditionTypeKey", grdName, nAction);
                // The condition type key is parsed by the Int32 TypeDescriptor converter, outside
                // any try block.
                int ConTypkeys = (int)TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(conType);

                if (nAction == m_nActionUpd)
                {
                    string strKey = GetGridCellData("ConditionKey", grdName, nAction);
                    newCondition.ConditionKey = (int)TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(strKey);
                    // For an update, the stored condition is loaded first, so fields not
                    // overwritten below keep their saved values. For an add, it is attached to the
                    // application instead.
                    newCondition.LoadByKey();
                }
                else
                {
                    newCondition.ProjectApplication = pa;
                }

                newCondition.ConditionType.Code = GetGridCellData("ConditionType.Code", grdName, nAction);
                newCondition.ConditionType.ConditionTypeKey = ConTypkeys;

                newCondition.ApprovalCode.Code = GetGridCellData("ApprovalCode.Code", grdName, nAction);

                string appDate = GetGridCellData("ApprovedDateTime", grdName, nAction);

                // A date that will not convert sets rslt to error 1004, and the guarded steps
                // below are skipped. For example, bad text in ApprovedDateTime leaves the employee
                // IDs, applied date, assignee and comments unset, and nothing is saved.
                try
                {
                    newCondition.ApprovedDateTime = (DateTime)TypeDescriptor.GetConverter(typeof(DateTime)).ConvertFromString(appDate);
                }
                catch (Exception ex)
                {
                    rslt = new Result(1004, ResultSeverity.Error, ex.Message, ex);
                }

                if (rslt.IsSuccess)
                {
                    // The approver and applier IDs are copied as strings straight from the grid.
                    newCondition.ApprovedBy.EmployeeID = GetGridCellData("ApprovedBy.EmployeeID", grdName, nAction);

                    newCondition.AppliedBy.EmployeeID = GetGridCellData("AppliedBy.EmployeeID", grdName, nAction);
                }

                if (rslt.IsSuccess)
                {
                    string appliedDate = GetGridCellData("AppliedDateTime", grdName, nAction);
                    try
                    {
                        newCondition.AppliedDateTime = (DateTime)TypeDescriptor.GetConverter(typeof(DateTime)).ConvertFromString(appliedDate);
                    }
                    catch (Exception ex)
                    {
                        rslt = new Result(1004, ResultSeverity.Error, ex.Message, ex);
                    }
                }

                // The supervisor flag is not guarded by rslt and is set even after a date failure.
                string reqSuper = GetGridCellData("IsSupervisorRequired", grdName, nAction);
                // Only an exact "Y" gives true. "N", "y" and an empty value all give false,
                // because the comparison is ordinal and case-sensitive.
                newCondition.IsSupervisorRequired = ((reqSuper.ToString() == "Y") ? true : false);

                if (rslt.IsSuccess)
                {
                    newCondition.AssignedTo.EmployeeID = GetGridCellData("AssignedTo.EmployeeID", grdName, nAction);
                } 
                if (rslt.IsSuccess)
                {
                    newCondition.Comments = GetGridCellData("Comments", grdName, nAction);
                }

                
                // The key is read again here because LoadByKey above may have replaced it. The
                // update and the add both run only on success.
                if (nAction == m_nActionUpd && rslt.IsSuccess)
                {
                    string strKey = GetGridCellData("ConditionKey", grdName, nAction);
                    newCondition.ConditionKey = (int)TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(strKey);
                    rslt = pa.UpdateCondition(newCondition);
                }
                else if (rslt.IsSuccess)
                {                  
                    rslt = pa.AddCondition(newCondition);
                }
                
                // The application is reloaded whenever its key exceeds 1, even when conversion or
                // the save failed. rslt still returns that failure.
                if (pa.ProjectApplicationKey > 1)
                {
                    this.ReloadApplication();
                }
            }

            return rslt;
        }
        #endregion


        /// <summary>
        /// Opens the project condition type popup applet
        /// </summary>
        /// <returns>A result.</returns>
        public Result OnConditionAdd()
        {
            Result rslt = Result.Success;
            try
            {

                IProjectApplication pa = (IProjectApplication)CompList.GetByID(m_APPL);
                if (pa != null)
                {

                    // The child gets 1 in the slot where OnConditionChange passes a condition key,
                    // then the application key and the mode Add. OnApplicationReload runs when it
                    // closes.
                    rslt = CallChildApplet("Welririx.CDR.Project.ProjConditionApplet", new EventDelegate(OnApplicationReload),
                        new object[] { 1, pa.ProjectApplicationKey, "Add" });
                }
            }
            catch (Exception e)
            {
                // Exceptions are shown in an error box and not returned, so rslt stays Success
                // when CallChildApplet throws.
                this.OpenErrorBox(e);
            }
            return rslt;
        }

        /// <summary>
        /// Loads the conditions..
        /// </summary>
        /// <returns>A result.</returns>
        /// <returns>Result</returns>
        public Result LoadCondition(params object[] keys)
        {

            Result res = Result.Success;
            // keys must hold at least one element, and the first must be a bool, or the index or
            // cast throws.
            bool reload = (bool)keys[0];
            if (reload == true)
            {
                GridState gs = (GridState)GetControlValueContaining("gConditions");
                if (gs != null)
                {
                    IProjectApplication pa = (IProjectApplication)CompList.GetByID(m_APPL);
                    // The conditions are reloaded from the store before the grid is redrawn.
                    pa.Conditions.Load();
                    gs.Refresh(true);
                }
            }

            return res;
        }

        /// <summary>
        /// Opens the project condition type popup applet.
        /// </summary>
        /// <returns>A result.</returns>
        public Result OnConditionChange(object key)
        {
            Result rslt = Result.Success;

            try
            {
                IProjectApplication pa = (IProjectApplication)CompList.GetByID(m_APPL);
                if (pa != null)
                {
                    // The key is forwarded unchanged with the mode Update. OnMultiCondApprv calls
                    // this with a boxed int.
                    rslt = CallChildApplet("Welririx.CDR.Project.ProjConditionApplet", new EventDelegate(OnApplicationReload),
                        new object[] { key, pa.ProjectApplicationKey, "Update" });
                }
            }
            catch (Exception e)
            {
                this.OpenErrorBox(e);
            }
            return rslt;
        }

        /// <summary>
        /// Deletes the selected condition.
        /// </summary>
        /// <returns>A result.</returns>
        public Result OnConditionDelete()
        {

            Result rslt = Result.Success;

            // The new condition component only carries the key to DeleteCondition.
            ICondition newCondition = (ICondition)NewComponent("Welririx.CDR.Project.Condition");
            IProjectApplication pa = (IProjectApplication)CompList.GetByID(m_APPL);

            //no group selection
            object obj = this.GetControlValue(this.GetGridName("gConditions"));
            if (obj is GridState)
            {
                GridState gs = (GridState)obj;
                ArrayList arKeys = gs.DeletedKeys;
                // Only a single deleted key is handled. With zero or several, nothing is deleted
                // and rslt stays Success, but the reload below still runs.
                if (arKeys.Count == 1)
                {
                    string stKey = arKeys[0].ToString();
                    try
                    {
                        // A key that does not convert to int becomes error 1004 and blocks the
                        // delete.
                        newCondition.ConditionKey = (int)TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(stKey);
                    }
                    catch (Exception ex)
                    {
                        rslt = new Result(1004, ResultSeverity.Error, ex.Message, ex);
                    }
                    // Keys of 1 or less are not sent to DeleteCondition.
                    if (rslt.IsSuccess && newCondition.ConditionKey > 1)
                    {
                        rslt = pa.DeleteCondition(newCondition);
                    }
                }

                // The reload runs even after a failed delete, and its result is discarded.
                if (pa != null && pa.ProjectApplicationKey > 1)
                {
                    this.OnApplicationReload();
                }
            }

            return rslt;
        }

        #region : Bulk Approve :

        /// <summary>
        /// Opens the condition multi approval applet.
        /// </summary>
        /// <returns>A result.</returns>
        public Result OnMultiCondApprv()
        {
            Result rslt = Result.Success;
            //Get selected conditions
            ArrayList arrSelectedKeys = new ArrayList();
            GridState gs = (GridState)GetControlValueContaining("gConditions");
            if (gs != null)
            {
                foreach (GridState.GridRow row in gs.SelectedRows)
                {
                    // Each selected row's key comes from the grid's primary column. Blank keys are
                    // skipped, and int.Parse throws on non-numeric text.
                    string key = row.Cells[gs.PrimaryColumn].Value.ToString();
                    if (key.Length > 0)
                    {
                        int nKey = int.Parse(key);
                        arrSelectedKeys.Add(nKey);
                    }
                }
            }

            IProjectApplication pa = (IProjectApplication)CompList.GetByID(m_APPL);

            // Two or more keys open the multi-approval applet. Exactly one goes through
            // OnConditionChange to the single-condition applet in Update mode. None shows a
            // message. For example, three selected rows with one blank key give two keys and open
            // the multi applet.
            if (arrSelectedKeys.Count > 1)
            {
                if (pa != null)
                {
                    //Send keys to bulk update soeration method
                    if (arrSelectedKeys.Count > 0)
                    {
                        rslt = CallChildApplet("Welririx.CDR.Project.ProjConditionMultiApprovalApplet", new EventDelegate(this.OnApplicationReload), new object[] { arrSelectedKeys, pa.ProjectApplicationKey });
                    }

                    // The conditions grid is refreshed right after the child is opened, and again
                    // through OnApplicationReload once it closes.
                    gs.Refresh(true);
                }

            }
            else if (arrSelectedKeys.Count == 1)
            {
                rslt = OnConditionChange(arrSelectedKeys[0]);
            }
            else
            {
                // Shown when no selected row had a non-blank key, including when the grid was not
                // found.
                OpenMessageBox("At least one condition must be selected.");
            }

            return rslt;
        }

        #endregion


        #region : Condition type popup Methods :

        /// <summary>
        ///Opens the condition type applet.
        /// </summary>
        public Result ProjConditionTypePopup()
        {
            Result result = Result.Success;
            object[] parameters = new object[2];
            // The first parameter is true. The second is the application type key, or stays null
            // when no application is in CompList.
            parameters[0] = true;

            IProjectApplication pa = (IProjectApplication)CompList.GetByID(m_APPL);
            if (pa != null)
            {
                // Make sure app is loaded
                if (!pa.IsLoaded)
                    pa.LoadByKey();
                // The application is loaded first only if it is not loaded yet, so the type key is
                // read from stored data.
                parameters[1] = pa.ApplicationType.ApplicationTypeKey;
            }

            // Save current source so we know where to return
            VContext.Session[this.SessionPopupSource] = VContext.SourceID;

            // Call Project Condition Type Popup   
            result = this.CallChildApplet("Welririx.CDR.Project.ProjConditionTypePopupApplet", new EventDelegate(ConditionPopupClosed), parameters);
            // ConditionPopupClosed handles the popup's return using the source saved in session
            // just above.
            return result;
        }

        /// <summary>
        /// Updates grid.
        /// </summary>
        /// <param name="info">Object containing selected data or empty.</param>
        /// <returns>Result</returns>
        public Result ConditionPopupClosed(params object[] info)
        {

            // The conditions grid is looked up before the checks and may be null. The key branch
            // below guards against that.
            GridState conditionGrid = FindGridState("gConditions");

            // All three must hold: a non-empty array, a GridState as first value and a saved popup
            // source in session. Otherwise nothing changes, and the session entry is not removed.
            if (info != null && info.Length > 0
                && info[0] is GridState &&
                VContext.Session[SessionPopupSource] != null)
            {
                // Get the control on the calling applet
                string strCalling = (string)VContext.Session[SessionPopupSource];
                // Remove from session
                VContext.Session.Remove(SessionPopupSource);


                GridState fromPopupState = info[0] as GridState;
                // The session entry is already removed at this point, so a second close cannot
                // reuse the same calling control.
                if (fromPopupState != null && fromPopupState.SelectedRows.Count > 0)
                {
                    foreach (GridState.GridRow row in fromPopupState.SelectedRows)
                    {
                        foreach (GridState.GridCell cell in row.Cells)
                        {
                            if (cell.Column.ID != null)
                            {
                                if (cell.Column.Bind.CompareTo("ConditionType.ConditionTypeKey") == 0)
                                {
                                    // Key cells are parsed with int.Parse, and only keys above 1
                                    // are written.
                                    int conditionTypeKey = int.Parse(cell.Value.ToString());
                                    if (conditionTypeKey > 1 && conditionGrid != null)
                                    {
                                        // Save Key
                                        conditionGrid.SetCellValue("_EDITOR_RECORD_", conditionGrid.Columns[10], conditionTypeKey);
                                        // The key goes into the editor record at the column with
                                        // index 10, and the m_KeyFromPopup state value is set to
                                        // true.
                                        this.SaveStateValue(m_KeyFromPopup, true);
                                    }
                                }
                                else if (cell.Column.Bind.CompareTo("ConditionType.Code") == 0)
                                {
                                    // Save condition Code to the calling control
                                    SetControlValue(strCalling, cell.Value.ToString());
                                }
                            }
                        }
                    }
                }
            }
            // Returns Success in every case, whatever was or was not copied.
            return Result.Success;
        }

        #endregion

        #endregion

        #region : Notification Methods :

        /// <summary>
        /// Calls the applet that will allow the notifications to be viewed and created.
        /// </summary>
        public Result OnGenerateNotification()
        {
            Result res = Result.Success;
            IProjectApplication pa = (IProjectApplication)this.CompList.GetByID(m_APPL);
            if (pa != null && pa.ProjectApplicationKey > 1)
            {
                // The application number is passed with no callback, so nothing on this applet
                // refreshes when the notifications applet closes.
                res = this.CallChildApplet("Welririx.GIS.ProjNotificationsApplet", null, pa.ApplicationNumber);
            }
            return res;
        }

        #endregion

        #region : Address Methods :

        /// <summary>
        /// Calls the function to update all Address Applets.
        /// </summary>
        /// <param name="obj">Unused paramater. Required by the the EventDelegate.</param>
        /// <returns>A result</returns>
        public Result UpdateAddress(params object[] obj)
        {
            Result res = Result.Success;

            IProjectApplication pa = (IProjectApplication)this.CompList.GetByID(m_APPL);
            if (pa != null)
            {
                // The application reload and the address applet reload are both added into res,
                // and the applets reload even if LoadByKey failed or the application was missing.
                res += pa.LoadByKey();
            }
            //reload the data in the site properties tab
            res += this.ReloadAddressApplets();
            return res;
        }

        /// <summary>
        /// Calls the change site property applet.
        /// </summary>
        /// <returns>A result</returns>
        public Result OnChangeAddress()
        {
            Result res = Result.Success;
            IProjectApplication pa = (IProjectApplication)this.CompList.GetByID(m_APPL);
            if (pa != null)
            {
                // An application with a key of 1 or less returns Success without opening the site
                // property applet.
                if (pa.ProjectApplicationKey > 1)
                {
                    res = CallChildApplet("Welririx.CDR.Project.ProjChangeSitePropertyApplet", new EventDelegate(this.UpdateAddress), new object[] { pa.ProjectApplicationKey });
                }
            }
            else
            {
                // A missing application is reported as Critical.
                res = new Result(this, 1, ResultSeverity.Critical, "Project Application came from CompList as null.");
            }
            return res;
        }

        #endregion
        #region Bulk
        /// <summary>
        /// Bulk addresses add.
        /// </summary>
        /// <returns>A result.</returns>
        public Result OnGroupAdd()
        {
            Result rslt = Result.Success;
            
            IProjectApplication pa = (IProjectApplication)CompList.GetByID(m_APPL);
            // LoadByKey runs before the key test, so the test sees the stored key. rslt keeps the
            // load result unless the bulk add applet is opened.
            rslt = pa.LoadByKey();
            if (pa != null && pa.ProjectApplicationKey > 1)
            {
                    rslt = this.CallChildApplet("Welririx.CDR.Project.ProjBulkAddApplet",
                       new EventDelegate(this.OnApplicationReload),new object[]{pa.ProjectApplicationKey});
            }

            return rslt;
        }
        #endregion Bulk

        #region : View Deposits Methods

        /// <summary>
        /// Opens the Project View Deposits Window
        /// </summary>
        /// <returns>A result.</returns>
        public Result OnViewAllDeposits()
        {
            Result res = Result.Success;
            //open a window, showing deposit fee for project
            IProjectApplication pa = (IProjectApplication)this.CompList.GetByID(m_APPL);
            if (pa != null && pa.ProjectApplicationKey > 1)
            {
                // Opens the deposits view with the application key and no callback, so nothing is
                // refreshed on close.
                res = this.CallChildApplet("Welririx.CDR.Project.ProjViewDepositsApplet", null, pa.ProjectApplicationKey);
            }
            return res;
        }

        #endregion : View Deposits Methods

        #region : Reverse last payment

        /// <summary>
        /// Opens the Project Fee Reverse Window
        /// </summary>
        /// <returns>A result.</returns>
        public Result OnReverseLastPayment()
        {
            Result res = Result.Success;
            
            IProjectApplication pa = (IProjectApplication)this.CompList.GetByID(m_APPL);
            if (pa != null && pa.ProjectApplicationKey > 1)
            {
                bool HasPaidPayment = false;
                bool HasReversedPayment = false;
                // GetLastPayment returns the last payment's fee transaction key and sets the two
                // flags through out parameters.
                int paymentFeeTransKey = this.GetLastPayment(pa, out HasPaidPayment, out HasReversedPayment);

                // A key of 1 or less does nothing and returns Success.
                if (paymentFeeTransKey > 1)
                {
                    // Only a payment flagged as paid opens the reversal applet, with UpdateFees as
                    // the callback. Otherwise the localized ReversePaidStatusPaymentOnly message
                    // is shown.
                    if (HasPaidPayment)
                    {
                        res = this.CallChildApplet("Welririx.CDR.Project.ProjFeeReverseApplet", new EventDelegate(this.UpdateFees), new object[] { pa.ProjectApplicationKey, paymentFeeTransKey });
                    }
                    else
                    {
                        res = this.DisplayMessage("ReversePaidStatusPaymentOnly");
                    }
                }
            }
            
            return res;
        }

        #endregion : Reverse last payment
    }
}
