/*
 * Shows the status-check results for one project application as a stack of grids: reviews,
 * inspections, planning conditions, conditions, required licenses, fees, open cases, required
 * fields and formula items. Loading the "uccStatusGrids" view first records the show-all checkbox
 * and the current milestone. ShowGrids then stores per-category visibility flags in applet state,
 * and LoadStatusGrid asks the application for one status table that LoadGridWithStyle passes to
 * each category loader. Each loader splits that table into title rows and detail rows, binds them
 * to a Grid control or to its stored GridState, colors cells by status and removes grids that
 * shouldn't show. Zoom callbacks reload the application and either refresh one category or, when
 * the milestone changed, swap in the whole view again.
 */
using System;
using System.Collections;
using System.Data;
using System.Drawing;
using System.Web.UI.WebControls;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.CDR.Planning;
using Welririx.CDR.CodeEnforcement;

namespace Welririx.CDR.Project
{
    /// <summary>
    /// Keeps the loaded application in CompList under m_Project. Every value that must survive
    /// between requests (visibility flags, next grid offset, milestone, show-all) is kept in applet
    /// state, and CleanUpStateSettings clears all of it.
    /// </summary>
    public class ProjCheckApplicationStatusApplet : Welririx.UI.Web.ChildVisualApplet
    {
        /// <summary>
        /// Key under which SetDefaultValues adds the project application component to CompList;
        /// every other method retrieves the application with CompList.GetByID(m_Project).
        /// </summary>
        private const string m_Project = "ProjectApplication";
        /// <summary>
        /// State key for the boxed ShowProjectGrid that ShowGrids saves and LoadGridWithStyle
        /// reads; the loaders' bShowGrid arguments come from it.
        /// </summary>
        private const string m_ShowGrid = "ShowGrid";
        /// <summary>
        /// Vertical step between stacked grids, added to the stored offset on each GridTop read. It
        /// is also reused as the width of several status and description sub-grid columns.
        /// </summary>
        private const int m_GridSpacing = 400;
        /// <summary>
        /// State key for the next Top offset that the GridTop getter hands out.
        /// </summary>
        private const string m_GridTop = "GridTop";
        /// <summary>
        /// State key for the process state key recorded at initial load. Zoom callbacks compare it
        /// with the reloaded application to tell whether the milestone has changed.
        /// </summary>
        private const string m_CurrentMilestone = "CurrentMS";
        private const string m_ShowAllFlag = "ShowAll";

        // default constructor
        public ProjCheckApplicationStatusApplet()
            : base()
        {
        }

        /// <summary>
        /// Selects which grids LoadGridWithStyle reloads. The loader compares with == rather than
        /// testing bits, so only a single member or All matches. A combination such as Reviews |
        /// Fees matches no branch and loads no grid; All has every listed bit set but counts only
        /// as its own value.
        /// </summary>
        public enum ProjectGridFlags
        {
            Conditions = 1,
            Fees = 2,
            Inspections = 4,
            Miscellaneous = 8,
            OpenCases = 16,
            PlanningConditions = 32,
            ProfessionalLicenses = 64,
            RequiredFields = 128,
            Reviews = 256,
            Hearings = 512,
            All = 1048575
        }

        /// <summary>
        /// Per-category visibility that ShowGrids computes and stores boxed under m_ShowGrid; a new
        /// instance starts with every field false.
        /// </summary>
        public struct ShowProjectGrid
        {
            public bool Conditions, Fees, Inspections;
            public bool Miscellaneous, OpenCases, RequiredFields, Reviews;
            public bool ProfessionalLicenses, PlanningConditions;
        }

        public enum CustomResultCodes
        {
            GridStateIsNull = 0,
            ComponentFromCompListIsNull = 1,
        }

        /// <summary>
        /// Mirrors the cbShowAll checkbox in applet state. InitialLoad and OnShowAllChecked write
        /// it before the grids are loaded, and LoadStatusGrid passes it to CheckApplicationStatus.
        /// </summary>
        public bool ShowAllFlag
        {
            get
            {
                return (bool)this.GetStateValue(m_ShowAllFlag);
            }
            set
            {
                this.SaveStateValue(m_ShowAllFlag, value);
            }
        }

        public int GridTop
        {
            get
            {
                // Reading has a side effect: each get returns the stored offset and saves it plus
                // m_GridSpacing. After GridTop = 0, successive reads return 0, 400, 800. Reading
                // it anywhere besides SetGridTop would push every later grid down by another 400.
                int iTop = (int)this.GetStateValue(m_GridTop);
                this.SaveStateValue(m_GridTop, iTop + m_GridSpacing);
                return iTop;
            }
            set
            {
                // InitialLoad sets this to 0 to restart the stacking before a full load.
                this.SaveStateValue(m_GridTop, value);
            }
        }

        /// <summary>
        /// Cleans up state settings.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // Base cleanup runs first, then each state key this class writes is removed.
            base.CleanUpStateSettings();
            this.ClearStateValue(m_ShowGrid);
            this.ClearStateValue(m_GridTop);
            this.ClearStateValue(m_CurrentMilestone);
            this.ClearStateValue(m_ShowAllFlag);
        }

        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;

            try
            {
                // The base result is kept, so a base failure is returned even though the component
                // is still added below. Any exception, including one from NewComponent, is shown
                // in an error box, and the method returns whatever result held by then.
                result = base.SetDefaultValues();

                if (CompList != null)
                {
                    // Clearing first means the list holds just this application after the add
                    // below.
                    CompList.Clear();
                }
                CompList.Add(this.NewComponent(
                    "Welririx.CDR.Project.ProjectApplication",
                    Context.CurrentUser), m_Project);

            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }

            return result;
        }

        private void CheckBeforeAdd(ArrayList statusCodes, string newCode)
        {
            // Linear duplicate check: newCode is appended only when no existing entry is equal, so
            // the list stays distinct in first-seen order. Example: with ["A","B"], adding "A"
            // leaves it unchanged and adding "C" gives ["A","B","C"]. The foreach casts each entry
            // to string, so the list must hold only strings.
            bool bAdd = true;
            foreach (string obj in statusCodes)
            {
                if (obj == newCode)
                    bAdd = false;
            }
            if (bAdd)
                statusCodes.Add(newCode);
        }

        // returns a collection of required statuses
        protected ArrayList GetStatusCheckStatusCodes (IProjectApplication objAppl)
        {
            Result result = Result.Success;
            ArrayList statusCodes = new ArrayList();

            // Codes are collected only for a user holding the named license. Otherwise the empty
            // list is returned and CheckApplicationStatus receives no codes.
            if (CurrentUser.HasLicense("CDR Code Enforcement"))
            {
                IStatusCodeCollection colStatusCodes =
                    (IStatusCodeCollection)NewComponent("Welririx.CDR.CodeEnforcement.StatusCodeCollection", CurrentUser);
                
                // The checks are walked only when the component was created and the application's
                // process state key is above 1; at key 1 or below the list stays empty.
                if (colStatusCodes != null &&
                    objAppl.ProcessState.ProcessStateKey > 1)
                {
                    // Only read status for current milestone.
                    foreach (IProcessStateStatusCheck child in objAppl.ProcessState.ProcessStateStatusChecks)
                    {
                        // Each case status check under each status check of the current process
                        // state contributes its CaseInfoStatus; CheckBeforeAdd drops repeats
                        // across checks.
                        foreach (IProcessStateCaseStatusCheck grandChild in child.ProcessStateCaseStatusCheck)
                            CheckBeforeAdd(statusCodes,grandChild.CaseInfoStatus);
                    }
                }
            }

            return statusCodes;
        }

        protected override Result InitialLoad(string id)
        {
            Result result = Result.Success;
            result = base.InitialLoad(id);

            // Only the status-grid container is built here; other ids get just the base load.
            // GridTop is reset before any grid is placed so the first grid shown in this pass
            // lands at Top 0.
            if (id == "uccStatusGrids" && result.IsSuccess)
            {
                GridTop = 0;

                if (result.IsSuccess)
                {
                    IProjectApplication appl =
                        (IProjectApplication)CompList.GetByID(m_Project);

                    if (appl != null)
                    {
                        ShowAllFlag =
                            (bool)GetControlValue("cbShowAll");
                        // The milestone saved here is what ReloadFormAfterZoom and
                        // ZoomPlanCondDelegate compare against after a zoom.
                        SaveStateValue(m_CurrentMilestone,
                            appl.ProcessState.ProcessStateKey);

                        // Order matters: ShowGrids must save the visibility flags before
                        // LoadStatusGrid runs, because LoadGridWithStyle reads them from state. A
                        // failed ShowGrids skips the grid load and its result is returned.
                        result = ShowGrids(appl);

                        if (result.IsSuccess)
                        {
                            result = LoadStatusGrid(ShowAllFlag,
                                ProjectGridFlags.All);
                        }
                    }
                }
            }

            return result;
        }

        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            // Results are combined with +=, so each later step still runs after an earlier
            // failure.
            result += base.InitialLoad();

            IProjectApplication appl =
                (IProjectApplication)CompList.GetByID(m_Project);
            // The application processes its next state before the checkbox is read and the view is
            // swapped.
            result += appl.ProcessNextState();

            ShowAllFlag =
                (bool)GetControlValue("cbShowAll");
            // ProjStatusGrids.ascx goes into the "uccStatusGrids" container, the id whose grids
            // InitialLoad(string) builds.
            result += SwapView("uccStatusGrids", PagePath + "/ProjStatusGrids.ascx");
            
            return result;
        }


        /// <summary>
        /// Inits the view.
        /// </summary>
        /// <param name="objKey">Key of object to view.</param>
        /// <returns></returns>
        public Result InitView(bool bModal, object objKey)
        {
            Result result = Result.Success;
            try
            {
                IProjectApplication objAppl =
                    (IProjectApplication)CompList.GetByID(m_Project);
                // objKey must box an int. Any other type throws InvalidCastException, which the
                // catch turns into an error box while the method still returns the Success it
                // started with.
                objAppl.ProjectApplicationKey = (int)objKey;
                result = objAppl.LoadByKey();
                if (result.IsSuccess)
                {
                    // A modal call opens the page in an 800 by 636 window; otherwise the page
                    // replaces the current view.
                    if (bModal)
                        result = OpenWindow(PagePath +
                            "/ProjCheckApplicationStatus.aspx", 800, 636);
                    else
                        SetViewPage(PagePath +
                            "/ProjCheckApplicationStatus.aspx");
                }
                else
                {
                    // A failed load is rethrown so the catch shows its description in the error
                    // box; the failed result is still returned.
                    throw new Exception(result.Description);
                }
            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }

            return result;
        }

        #region LoadGridMethods

        /// <summary>
        /// Loads the required fields status grid.
        /// </summary>
        /// <param name="dtStatus">status datatable.</param>
        /// <returns></returns>
        public Result
            LoadRequiredFieldsStatusGrid(DataTable dtStatus)
        {
            Result result = Result.Success;
            DataTable dtMaster = new DataTable();
            DataTable dtChild = new DataTable();

            // InitializeDatatable replaces both empty tables with ones whose column names end in
            // "RF". The rows below are added by position into that layout.
            result += InitializeDatatable(ref dtMaster, ref dtChild, "Required");

            foreach (DataRow dRow in dtStatus.Rows)
            {
                // Rows are picked by scanning the whole table for column 4 equal to "Required",
                // with no title/detail split and no sort. Column 3 is copied into both position 0
                // (gcStatusRF) and position 3 (gcItemStatusRF). Only 11 values are given, so the
                // twelfth column, gcItemTypeRF, is left at its default.
                if (dRow[4].ToString() == "Required")
                {
                    dtMaster.Rows.Add(new object[] {
                        dRow[3],
                        dRow[1],
                        dRow[2],
                        dRow[3],
                        dRow[4],
                        dRow[5],
                       dRow[6],
                       dRow[7],
                       dRow[8],
                       dRow[9],
                       dRow[10]
                       }
                    );
                }
            }

            Grid oGrid = (Grid)this.FindControl("gRequiredStatus");
            // This grid takes no show flag: it is removed from the gbStatus group box exactly when
            // no required-field rows were found.
            if (oGrid != null && dtMaster.Rows.Count == 0)
            {
                GroupBox gb = (GroupBox)this.FindControl("gbStatus");
                if (gb != null)
                    gb.Controls.Remove(oGrid);
            }

            if (dtMaster.Rows.Count > 0)
            {
                if (oGrid != null)
                {
                    // SetGridTop reads GridTop, which also advances the shared offset for the next
                    // grid placed.
                    SetGridTop(oGrid);
                    oGrid.AddData(dtMaster);
                    for (int i = 0;
                        i < dtMaster.Rows.Count; i++)
                    {
                        // Every required-field row's status cell is painted red. The row is
                        // identified by the item description at position 2, where the other check
                        // grids use the process state key.
                        oGrid.State.SetCellForeground(
                            dtMaster.Rows[i].ItemArray[2].ToString(),
                            "gcItemStatusRF", Color.Red);
                    }
                }
                else
                {
                    // When the Grid control isn't in this control tree, the grid is reached by
                    // name through its stored GridState and refreshed to send the new data.
                    GridState gsGrid = (GridState)GetControlValueContaining(
                        "gRequiredStatus");

                    if (gsGrid != null)
                    {
                        gsGrid.AddData(dtMaster);
                        gsGrid.Refresh(true);
                    }

                }
            }

            return result;
        }

        /// <summary>
        /// Loads the open case status grid.
        /// </summary>
        /// <param name="dtStatus">status datatable.</param>
        /// <param name="bShowGrid">show grid flag.</param>
        /// <returns></returns>
        public Result
            LoadOpenCaseStatusGrid(DataTable dtStatus, bool bShowGrid)
        {
            Result result = Result.Success;
            DataTable dtMaster = new DataTable();
            DataTable dtChild = new DataTable();

            result += InitializeDatatable(ref dtMaster, ref dtChild, "Open Case");

            // Title rows (gcTitle 'Y') become the master table, sorted by status then description.
            // Detail rows (gcTitle 'N') become the child table, sorted by description descending.
            // Select returns an empty array when nothing matches, so the Length checks only skip
            // an empty loop.
            DataRow[] drChilds = dtStatus.Select("gcType = 'Open Case' and gcTitle = 'Y'", "gcStatus, gcItemDescription");

            if (drChilds.Length > 0)
            {
                foreach (DataRow drChild in drChilds)
                {
                    dtMaster.Rows.Add(new object[] {
                        drChild[0],
                        drChild[1],
                        drChild[2],
                        drChild[3],
                        drChild[4],
                        drChild[5],
                       drChild[6],
                       drChild[7],
                       drChild[8],
                       drChild[9],
                       drChild[10]
                       }
                    );
                }
            }

            drChilds = dtStatus.Select("gcType = 'Open Case' and gcTitle = 'N'", "gcItemDescription DESC");

            if (drChilds.Length > 0)
            {
                foreach (DataRow drChild in drChilds)
                {
                    // Detail rows whose column 5, the key position, reads "0" are skipped. Column
                    // 9 goes through IsMinDate so a minimum-date placeholder shows as blank.
                    if(drChild[5].ToString() != "0")
                    {
                        dtChild.Rows.Add(new object[] {
                            drChild[0],
                            drChild[1],
                            drChild[2],
                            drChild[3],
                            drChild[4],
                            drChild[5],
                            drChild[6],
                            drChild[7],
                            drChild[8],
                            IsMinDate(drChild[9].ToString()),
                            drChild[10]
                            }
                        );
                    }
                }
            }

            Grid oGrid = (Grid)this.FindControl("gOpenCaseStatus");
            // With bShowGrid false the grid is taken out of gbStatus whatever the rows hold. No
            // data is loaded then, because both later branches need bShowGrid true.
            if (oGrid != null && bShowGrid == false)
            {
                GroupBox gb = (GroupBox)this.FindControl("gbStatus");
                if (gb != null)
                    gb.Controls.Remove(oGrid);
            }

            if (dtMaster.Rows.Count > 0 && bShowGrid != false)
            {
                // objGrid holds whichever of Grid or GridState was found, and LoadOpenCaseSubGrids
                // branches on it. gsGrid is the state object used for coloring in both cases.
                object objGrid = null;
                GridState gsGrid = null;

                if (oGrid != null)
                {
                    SetGridTop(oGrid);
                    gsGrid = oGrid.State;
                    objGrid = oGrid;
                }
                else
                {
                    gsGrid = (GridState)GetControlValueContaining("gOpenCaseStatus");
                    objGrid = gsGrid;
                }

                if (objGrid != null)
                {
                    result += LoadOpenCaseSubGrids(objGrid, dtMaster, dtChild);

                    for (int i = 0; i < dtMaster.Rows.Count; i++)
                    {
                        // Master status cells turn red unless column 0 equals the name of
                        // ProjectStatusEnum.Passed, and black otherwise. The row is identified by
                        // the process state key at position 7, the column the sub-grid binds on.
                        if (dtMaster.Rows[i].ItemArray[0].ToString()
                            != ProjectStatusEnum.Passed.ToString())
                        {
                            gsGrid.SetCellForeground(
                                dtMaster.Rows[i].ItemArray[7].ToString(),
                                "gcItemStatusOC", Color.Red);
                        }
                        else
                        {
                            gsGrid.SetCellForeground(
                                dtMaster.Rows[i].ItemArray[7].ToString(),
                                "gcItemStatusOC", Color.Black);
                        }
                    }

                    // One refresh after coloring sends both the loaded data and the colors.
                    gsGrid.Refresh(true);
                }
            }
            else if (bShowGrid == true)
            {
                if (oGrid != null)
                    oGrid.AddData(dtMaster);
                else
                {
                    GridState gsGrid = (GridState)GetControlValueContaining(
                        "gOpenCaseStatus");

                    if (gsGrid != null)
                    {
                        gsGrid.ClearData();
                        gsGrid.Refresh(true);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the open case sub grids.
        /// </summary>
        /// <param name="oGrid">grid.</param>
        /// <param name="dtMaster">master datatable.</param>
        /// <param name="dtChild">child datatable.</param>
        /// <returns></returns>
        public Result
            LoadOpenCaseSubGrids(object oGrid, DataTable dtMaster, DataTable dtChild)
        {
            Result result = Result.Success;

            // oGrid is either a Grid control or a GridState, and the as casts pick the branch.
            // Anything else, or an empty master table, leaves the grid untouched and returns
            // Success.
            Grid oMainGrid = oGrid as Grid;

            if (dtMaster.Rows.Count > 0)
            {
                if (oMainGrid != null)
                {
                    oMainGrid.AddData(dtMaster);
                    // Makes red the grid's default text color; detail rows are then set to black
                    // or red one by one below.
                    oMainGrid.ForeColor = Color.Red;

                    if (dtChild.Rows.Count > 0)
                    {
                        // Detail columns are attached only when there are detail rows. The bind's
                        // PrimaryColumn, gcProcessStateKeyOC, exists in both the master and child
                        // tables, and the child table becomes the grid's SubDataSource.
                        GridSubColumnBind oSubGrid = new GridSubColumnBind();

                        oMainGrid.Columns.Add(oSubGrid);
                        oSubGrid.PrimaryColumn = "gcProcessStateKeyOC";

                        oMainGrid.SubDataSource = dtChild;

                        GridColumn oCol;
                        oCol = new GridColumn("gcKeyOC", "Number", "gcKeyOC");
                        oCol.DataType = DataType.Number;
                        oCol.HideAlways = true;
                        oSubGrid.Columns.Add(oCol);
                        // The description column zooms into CaseViewerApplet with the case key in
                        // gcKeyOC. On return the grid calls the method named in ZoomDelegate, so
                        // ZoomOpenCaseDelegate must keep exactly that name.
                        oCol = new GridColumn("gcItemDescriptionOC", "Number", "gcItemDescriptionOC");
                        oCol.Width = 500;
                        oCol.ZoomColumn = "gcKeyOC";
                        oCol.ZoomDelegate = "ZoomOpenCaseDelegate";
                        oCol.Zoom = "Welririx.CDR.CodeEnforcement.CaseViewerApplet";
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcItemStatusOC", "Status", "gcItemStatusOC");
                        oCol.Width = m_GridSpacing;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcProcessStateKeyOC", "gcProcessStateKey", "gcProcessStateKeyOC");
                        oCol.HideAlways = true;
                        oSubGrid.Columns.Add(oCol);
                        oSubGrid.AddStyleColumn();
                    }

                    foreach (DataRow dr in dtChild.Rows)
                    {
                        // Detail rows are black only when gcStatusOC equals the name of
                        // ProjectStatusEnum.Successful; every other value, empty included, is red.
                        oMainGrid.SetRowForeground(dr,
                            dr["gcStatusOC"].ToString() == ProjectStatusEnum.Successful.ToString() ?
                            Color.Black : Color.Red);
                    }
                }
                else
                {
                    // GridState path: data, sub-source and refresh come first, then the row
                    // colors; the caller refreshes again after its own cell coloring.
                    GridState gsGrid = oGrid as GridState;

                    if (gsGrid != null)
                    {
                        gsGrid.AddData(dtMaster);
                        gsGrid.SubDataSource = dtChild;
                        gsGrid.Refresh(true);

                        foreach (DataRow dr in dtChild.Rows)
                        {
                            gsGrid.SetRowForeground(dr,
                                dr["gcStatusOC"].ToString() == ProjectStatusEnum.Successful.ToString() ?
                                Color.Black : Color.Red);
                        }
                    }
                }
            }

            return result;
        }

        public Result
            ZoomOpenCaseDelegate()
        {
            // Callback after the case viewer closes: reloads the application and, if the milestone
            // is unchanged, rebuilds only the open-case grid.
            return ReloadFormAfterZoom(ProjectGridFlags.OpenCases);
        }

        /// <summary>
        /// Loads the condition status grid.
        /// </summary>
        /// <param name="dtStatus">status datatable.</param>
        /// <param name="bShowGrid">show grid flag.</param>
        /// <returns></returns>
        public Result
            LoadConditionStatusGrid(DataTable dtStatus, bool bShowGrid)
        {
            Result result = Result.Success;
            DataTable dtMaster = new DataTable();
            DataTable dtChild = new DataTable();

            result += InitializeDatatable(ref dtMaster, ref dtChild, "Condition");

            // Same title/detail split and sort as the open-case loader, with type 'Condition'.
            // Detail rows are not filtered and their column 9 is copied unchanged.
            DataRow[] drChilds = dtStatus.Select("gcType = 'Condition' and gcTitle = 'Y'", "gcStatus, gcItemDescription");

            if (drChilds.Length > 0)
            {
                foreach (DataRow drChild in drChilds)
                {
                    dtMaster.Rows.Add(new object[] {
                        drChild[0],
                        drChild[1],
                        drChild[2],
                        drChild[3],
                        drChild[4],
                        drChild[5],
                       drChild[6],
                       drChild[7],
                       drChild[8],
                       drChild[9],
                       drChild[10]
                       }
                    );
                }
            }

            drChilds = dtStatus.Select("gcType = 'Condition' and gcTitle = 'N'", "gcItemDescription DESC");

            if (drChilds.Length > 0)
            {
                foreach (DataRow drChild in drChilds)
                {
                    dtChild.Rows.Add(new object[] {
                       drChild[0],
                       drChild[1],
                       drChild[2],
                       drChild[3],
                       drChild[4],
                       drChild[5],
                       drChild[6],
                       drChild[7],
                       drChild[8],
                       drChild[9],
                       drChild[10]
                       }
                    );
                }
            }

            Grid oGrid = (Grid)this.FindControl("gCondStatus");
            if (oGrid != null && bShowGrid == false)
            {
                GroupBox gb = (GroupBox)this.FindControl("gbStatus");
                if (gb != null)
                    gb.Controls.Remove(oGrid);
            }

            if (dtMaster.Rows.Count > 0 && bShowGrid != false)
            {
                object objGrid = null;
                GridState gsGrid = null;

                if (oGrid != null)
                {
                    SetGridTop(oGrid);
                    gsGrid = oGrid.State;
                    objGrid = oGrid;
                }
                else
                {
                    gsGrid = (GridState)GetControlValueContaining("gCondStatus");
                    objGrid = gsGrid;
                }

                if (objGrid != null)
                {
                    result += LoadConditionSubGrids(objGrid, dtMaster, dtChild);

                    for (int i = 0; i < dtMaster.Rows.Count; i++)
                    {
                        if (dtMaster.Rows[i].ItemArray[0].ToString()
                            != ProjectStatusEnum.Passed.ToString())
                        {
                            // Master cells in gcItemStatusC follow the Passed rule: red unless
                            // column 0 is "Passed".
                            gsGrid.SetCellForeground(
                                dtMaster.Rows[i].ItemArray[7].ToString(),
                                "gcItemStatusC", Color.Red);
                        }
                        else
                        {
                            gsGrid.SetCellForeground(
                                dtMaster.Rows[i].ItemArray[7].ToString(),
                                "gcItemStatusC", Color.Black);
                        }
                    }

                    gsGrid.Refresh(true);
                }
            }
            else if (bShowGrid == true)
            {
                if (oGrid != null)
                    oGrid.AddData(dtMaster);
                else
                {
                    GridState gsGrid = (GridState)GetControlValueContaining(
                        "gCondStatus");

                    if (gsGrid != null)
                    {
                        gsGrid.ClearData();
                        gsGrid.Refresh(true);
                    }
                }
            }
            
            return result;
        }

        /// <summary>
        /// Loads the condition sub grids.
        /// </summary>
        /// <param name="oGrid">master grid.</param>
        /// <param name="dtMaster">master datatable.</param>
        /// <param name="dtChild">child datatable.</param>
        /// <returns></returns>
        public Result
            LoadConditionSubGrids(object oGrid, DataTable dtMaster, DataTable dtChild)
        {
            Result result = Result.Success;

            Grid oMainGrid = oGrid as Grid;

            if (dtMaster.Rows.Count > 0)
            {
                if (oMainGrid != null)
                {
                    oMainGrid.AddData(dtMaster);

                    if (dtChild.Rows.Count > 0)
                    {
                        GridSubColumnBind oSubGrid = new GridSubColumnBind();

                        oMainGrid.Columns.Add(oSubGrid);
                        oSubGrid.PrimaryColumn = "gcProcessStateKeyC";
                        // Unlike the open-case and review binds, this sub-column bind is marked
                        // HideAlways.
                        oSubGrid.HideAlways = true;

                        oMainGrid.SubDataSource = dtChild;

                        GridColumn oCol;
                        oCol = new GridColumn("gcKeyC", "Number", "gcKeyC");
                        oCol.HideAlways = true;
                        oCol.ZoomColumn = "gcKeyC";
                        oCol.DataType = DataType.Number;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcTypeC", "Type", "gcTypeC");
                        oCol.HideAlways = true;
                        oCol.Width = 100;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcItemDescriptionC", "Description", "gcItemDescriptionC");
                        oCol.Width = m_GridSpacing;
                        oCol.UseHTMLEditor = true;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcStatusC", "Status", "gcStatusC");
                        oCol.HideAlways = true;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcItemStatusC", "Status", "gcItemStatusC");
                        oCol.Width = m_GridSpacing;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcProcessStateKeyC", "gcProcessStateKeyFee", "gcProcessStateKeyC");
                        oCol.HideAlways = true;
                        oSubGrid.Columns.Add(oCol);
                        oSubGrid.AddStyleColumn();
                    }

                    // Condition detail rows are black only for Successful, so a Passed detail row
                    // shows red here. The fee, review and inspection sub-grids treat Passed as
                    // black.
                    foreach (DataRow dr in dtChild.Rows)
                        oMainGrid.SetRowForeground(dr,
                            dr["gcStatusC"].ToString() == ProjectStatusEnum.Successful.ToString() ?
                            Color.Black : Color.Red);
                }
                else
                {
                    GridState gsGrid = oGrid as GridState;

                    if (gsGrid != null)
                    {
                        gsGrid.AddData(dtMaster);
                        gsGrid.SubDataSource = dtChild;
                        gsGrid.Refresh(true);

                        foreach (DataRow dr in dtChild.Rows)
                        {
                            gsGrid.SetRowForeground(dr,
                                dr["gcStatusC"].ToString() == ProjectStatusEnum.Successful.ToString() ?
                                Color.Black : Color.Red);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the icense status grid.
        /// </summary>
        /// <param name="dtStatus">status datatable.</param>
        /// <param name="bShowGrid">show grid flag.</param>
        /// <returns></returns>
        public Result
            LoadLicenseStatusGrid(DataTable dtStatus, bool bShowGrid)
        {
            Result result = Result.Success;
            DataTable dtMaster = new DataTable();
            DataTable dtChild = new DataTable();

            result += InitializeDatatable(ref dtMaster, ref dtChild, "Required License");

            // Required-license rows use type 'Required License' and the "PF" suffix
            // InitializeDatatable gives it. The split and sort match the condition loader.
            DataRow[] drChilds = dtStatus.Select("gcType = 'Required License' and gcTitle = 'Y'", "gcStatus, gcItemDescription");

            if (drChilds.Length > 0)
            {
                foreach (DataRow drChild in drChilds)
                {
                    dtMaster.Rows.Add(new object[] {
                        drChild[0],
                        drChild[1],
                        drChild[2],
                        drChild[3],
                        drChild[4],
                        drChild[5],
                       drChild[6],
                       drChild[7],
                       drChild[8],
                       drChild[9],
                       drChild[10]
                       }
                    );
                }
            }

            drChilds = dtStatus.Select("gcType = 'Required License' and gcTitle = 'N'", "gcItemDescription DESC");

            if (drChilds.Length > 0)
            {
                foreach (DataRow drChild in drChilds)
                {
                    dtChild.Rows.Add(new object[] {
                       drChild[0],
                       drChild[1],
                       drChild[2],
                       drChild[3],
                       drChild[4],
                       drChild[5],
                       drChild[6],
                       drChild[7],
                       drChild[8],
                       drChild[9],
                       drChild[10]
                       }
                    );
                }
            }

            Grid oGrid = (Grid)this.FindControl("gLicenseStatus");
            if (oGrid != null && bShowGrid == false)
            {
                GroupBox gb = (GroupBox)this.FindControl("gbStatus");
                if (gb != null)
                    gb.Controls.Remove(oGrid);
            }

            if (dtMaster.Rows.Count > 0 && bShowGrid != false)
            {
                object objGrid = null;
                GridState gsGrid = null;

                if (oGrid != null)
                {
                    SetGridTop(oGrid);
                    gsGrid = oGrid.State;
                    objGrid = oGrid;
                }
                else
                {
                    gsGrid = (GridState)GetControlValueContaining("gLicenseStatus");
                    objGrid = gsGrid;
                }

                if (objGrid != null)
                {
                    result += LoadLicenseSubGrids(objGrid, dtMaster, dtChild);

                    for (int i = 0; i < dtMaster.Rows.Count; i++)
                    {
                        if (dtMaster.Rows[i].ItemArray[0].ToString()
                            != ProjectStatusEnum.Passed.ToString())
                        {
                            // Master cells in gcItemStatusPF use the same Passed rule as the other
                            // check grids.
                            gsGrid.SetCellForeground(
                                dtMaster.Rows[i].ItemArray[7].ToString(),
                                "gcItemStatusPF", Color.Red);
                        }
                        else
                        {
                            gsGrid.SetCellForeground(
                                dtMaster.Rows[i].ItemArray[7].ToString(),
                                "gcItemStatusPF", Color.Black);
                        }
                    }

                    gsGrid.Refresh(true);
                }
            }
            else if (bShowGrid == true)
            {
                if (oGrid != null)
                    oGrid.AddData(dtMaster);
                else
                {
                    GridState gsGrid = (GridState)GetControlValueContaining(
                        "gLicenseStatus");

                    if (gsGrid != null)
                    {
                        gsGrid.ClearData();
                        gsGrid.Refresh(true);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the licences sub grids.
        /// </summary>
        /// <param name="oGrid">grid.</param>
        /// <param name="dtMaster">master datatable.</param>
        /// <param name="dtChild">child datatable.</param>
        /// <returns></returns>
        public Result
            LoadLicenseSubGrids(object oGrid, DataTable dtMaster, DataTable dtChild)
        {
            Result result = Result.Success;

            Grid oMainGrid = oGrid as Grid;

            if (dtMaster.Rows.Count > 0)
            {
                if (oMainGrid != null)
                {
                    oMainGrid.AddData(dtMaster);

                    if (dtChild.Rows.Count > 0)
                    {
                        GridSubColumnBind oSubGrid = new GridSubColumnBind();

                        oMainGrid.Columns.Add(oSubGrid);
                        oSubGrid.PrimaryColumn = "gcProcessStateKeyPF";
                        oSubGrid.HideAlways = true;

                        oMainGrid.SubDataSource = dtChild;

                        GridColumn oCol;
                        oCol = new GridColumn("gcKeyPF", "Number", "gcKeyPF");
                        oCol.HideAlways = true;
                        oCol.ZoomColumn = "gcKeyPF";
                        oCol.DataType = DataType.Number;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcItemDescriptionPF", "Required License", "gcItemDescriptionPF");
                        oCol.Width = 700;
                        // The width ends at 400px because this assignment replaces the 700 set on
                        // the line before.
                        oCol.Width = Unit.Parse("400px");
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcItemStatusPF", "Status", "gcItemStatusPF");
                        oCol.Width = m_GridSpacing;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcProcessStateKeyPF", "gcProcessStateKey", "gcProcessStateKeyPF");
                        oCol.HideAlways = true;
                        oSubGrid.Columns.Add(oCol);
                        oSubGrid.AddStyleColumn();
                    }

                    // As with conditions, only Successful gives a black detail row.
                    foreach (DataRow dr in dtChild.Rows)
                        oMainGrid.SetRowForeground(dr,
                            dr["gcStatusPF"].ToString() == ProjectStatusEnum.Successful.ToString() ?
                            Color.Black : Color.Red);
                }
                else
                {
                    GridState gsGrid = oGrid as GridState;

                    if (gsGrid != null)
                    {
                        gsGrid.AddData(dtMaster);
                        gsGrid.SubDataSource = dtChild;
                        gsGrid.Refresh(true);

                        foreach (DataRow dr in dtChild.Rows)
                        {
                            gsGrid.SetRowForeground(dr,
                                dr["gcStatusPF"].ToString() == ProjectStatusEnum.Successful.ToString() ?
                                Color.Black : Color.Red);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the fee status grid.
        /// </summary>
        /// <param name="dtStatus">status datatable.</param>
        /// <param name="bShowGrid">show grid flag.</param>
        /// <returns></returns>
        public Result
            LoadFeeStatusGrid(DataTable dtStatus, bool bShowGrid)
        {
            Result result = Result.Success;
            DataTable dtMaster = new DataTable();
            DataTable dtChild = new DataTable();

            result += InitializeDatatable(ref dtMaster, ref dtChild, "Fee");

            // Fee rows use type 'Fee', which is also the column suffix, e.g. gcStatusFee.
            DataRow[] drChilds = dtStatus.Select("gcType = 'Fee' and gcTitle = 'Y'", "gcStatus, gcItemDescription");

            if (drChilds.Length > 0)
            {
                foreach (DataRow drChild in drChilds)
                {
                    dtMaster.Rows.Add(new object[] {
                        drChild[0],
                        drChild[1],
                        drChild[2],
                        drChild[3],
                        drChild[4],
                        drChild[5],
                       drChild[6],
                       drChild[7],
                       drChild[8],
                       drChild[9],
                       drChild[10]
                       }
                    );
                }
            }

            drChilds = dtStatus.Select("gcType = 'Fee' and gcTitle = 'N'", "gcItemDescription DESC");

            if (drChilds.Length > 0)
            {
                foreach (DataRow drChild in drChilds)
                {
                    dtChild.Rows.Add(new object[] {
                       drChild[0],
                       drChild[1],
                       drChild[2],
                       drChild[3],
                       drChild[4],
                       drChild[5],
                       drChild[6],
                       drChild[7],
                       drChild[8],
                       drChild[9],
                       drChild[10]
                       }
                    );
                }
            }

            Grid oGrid = (Grid)this.FindControl("gFeeStatus");
            if (oGrid != null && bShowGrid == false)
            {
                GroupBox gb = (GroupBox)this.FindControl("gbStatus");
                if (gb != null)
                    gb.Controls.Remove(oGrid);
            }

            if (dtMaster.Rows.Count > 0 && bShowGrid != false)
            {
                object objGrid = null;
                GridState gsGrid = null;

                if (oGrid != null)
                {
                    SetGridTop(oGrid);
                    gsGrid = oGrid.State;
                    objGrid = oGrid;
                }
                else
                {
                    gsGrid = (GridState)GetControlValueContaining("gFeeStatus");
                    objGrid = gsGrid;
                }

                if (objGrid != null)
                {
                    result += LoadFeeSubGrids(objGrid, dtMaster, dtChild);

                    for (int i = 0; i < dtMaster.Rows.Count; i++)
                    {
                        if (dtMaster.Rows[i].ItemArray[0].ToString()
                            != ProjectStatusEnum.Passed.ToString())
                        {
                            // The fee grid colors its gcStatusFee cell, where the condition and
                            // license grids color their item-status column.
                            gsGrid.SetCellForeground(
                                dtMaster.Rows[i].ItemArray[7].ToString(),
                                "gcStatusFee", Color.Red);
                        }
                        else
                        {
                            gsGrid.SetCellForeground(
                                dtMaster.Rows[i].ItemArray[7].ToString(),
                                "gcStatusFee", Color.Black);
                        }
                    }

                    gsGrid.Refresh(true);
                }
            }
            else if (bShowGrid == true)
            {
                if (oGrid != null)
                    oGrid.AddData(dtMaster);
                else
                {
                    GridState gsGrid = (GridState)GetControlValueContaining(
                        "gFeeStatus");

                    if (gsGrid != null)
                    {
                        gsGrid.ClearData();
                        gsGrid.Refresh(true);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the fee sub grids.
        /// </summary>
        /// <param name="oGrid">grid.</param>
        /// <param name="dtMaster">master datatable.</param>
        /// <param name="dtChild">child datatable.</param>
        /// <returns></returns>
        public Result
            LoadFeeSubGrids(object oGrid, DataTable dtMaster, DataTable dtChild)
        {
            Result result = Result.Success;
            Grid oMainGrid = oGrid as Grid;

            if (dtMaster.Rows.Count > 0)
            {
                if (oMainGrid != null)
                {
                    oMainGrid.AddData(dtMaster);

                    if (dtChild.Rows.Count > 0)
                    {
                        GridSubColumnBind oSubGrid = new GridSubColumnBind();

                        oMainGrid.Columns.Add(oSubGrid);
                        oSubGrid.PrimaryColumn = "gcProcessStateKeyFee";
                        oSubGrid.HideAlways = true;

                        oMainGrid.SubDataSource = dtChild;

                        GridColumn oCol;
                        oCol = new GridColumn("gcKeyFee", "Number", "gcKeyFee");
                        oCol.HideAlways = true;
                        oCol.ZoomColumn = "gcKeyFee";
                        oCol.DataType = DataType.Number;
                        oSubGrid.Columns.Add(oCol);

                        oCol = new GridColumn("gcItemDescriptionFee", "Description", "gcItemDescriptionFee");
                        // Here too the 400px assignment replaces the 700.
                        oCol.Width = 700;
                        oCol.Width = Unit.Parse("400px");
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcItemStatusFee", "Status", "gcItemStatusFee");
                        oCol.Width = m_GridSpacing;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcProcessStateKeyFee", "gcProcessStateKeyFee", "gcProcessStateKeyFee");
                        oCol.HideAlways = true;
                        oSubGrid.Columns.Add(oCol);
                        oSubGrid.AddStyleColumn();
                    }

                    // Fee detail rows count both Successful and Passed as done and show black;
                    // anything else is red.
                    foreach (DataRow dr in dtChild.Rows)
                        oMainGrid.SetRowForeground(dr,
                            dr["gcStatusFee"].ToString() == ProjectStatusEnum.Successful.ToString()
                            || dr["gcStatusFee"].ToString() == ProjectStatusEnum.Passed.ToString()
                            ? Color.Black : Color.Red);
                }
                else
                {
                    GridState gsGrid = oGrid as GridState;

                    if (gsGrid != null)
                    {
                        gsGrid.AddData(dtMaster);
                        gsGrid.SubDataSource = dtChild;
                        gsGrid.Refresh(true);

                        foreach (DataRow dr in dtChild.Rows)
                        {
                            gsGrid.SetRowForeground(dr,
                                dr["gcStatusFee"].ToString() == ProjectStatusEnum.Successful.ToString() ||
                                dr["gcStatusFee"].ToString() == ProjectStatusEnum.Passed.ToString() ?
                                Color.Black : Color.Red);
                        }
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the status grid.
        /// </summary>
        /// <param name="dtStatus">status datatable.</param>
        /// <param name="bShowGrid">should show grids.</param>
        /// <returns></returns>
        public Result
            LoadReviewStatusGrid(DataTable dtStatus, bool bShowGrid)
        {
            Result result = Result.Success;
            DataTable dtMaster = new DataTable();
            DataTable dtChild = new DataTable();

            result += InitializeDatatable(ref dtMaster, ref dtChild, "Review");

            // Review title rows sort by status, then description descending. Detail rows sort by
            // gcKey descending, so keys 3, 12 and 9 appear as 12, 9, 3.
            DataRow[] drPrimary = dtStatus.Select("gcType = 'Review' and gcTitle = 'Y'",
                "gcStatus, gcItemDescription DESC");
            if (drPrimary.Length > 0)
            {
                foreach (DataRow drChild in drPrimary)
                {
                    // Master rows take 12 values, through column 11 (gcItemTypeR). Detail rows
                    // take all 14, adding series number and partial flag, with column 9 cleaned by
                    // IsMinDate. Review rows in the status table therefore need at least 14
                    // columns.
                    dtMaster.Rows.Add(new object[] {
                        drChild[0],
                        drChild[1],
                        drChild[2],
                        drChild[3],
                        drChild[4],
                        drChild[5],
                        drChild[6],
                        drChild[7],
                        drChild[8],
                        drChild[9],
                        drChild[10],
                        drChild[11]});
                }
            }

            drPrimary = dtStatus.Select("gcType = 'Review' and gcTitle = 'N'",
                "gcKey DESC");
            if (drPrimary.Length > 0)
            {
                foreach (DataRow drChild in drPrimary)
                {
                    dtChild.Rows.Add(new object[] {
                        drChild[0],
                        drChild[1],
                        drChild[2],
                        drChild[3],
                        drChild[4],
                        drChild[5],
                        drChild[6],
                        drChild[7],
                        drChild[8],
                        IsMinDate(drChild[9].ToString()),
                        drChild[10],
                        drChild[11],
                        drChild[12],
                        drChild[13]});
                }
            }

            Grid oGrid = (Grid)this.FindControl("grevStatus");
            if (oGrid != null && bShowGrid == false)
            {
                GroupBox gb = (GroupBox)this.FindControl("gbStatus");
                if (gb != null)
                    gb.Controls.Remove(oGrid);
            }

            if (dtMaster.Rows.Count > 0 && bShowGrid != false)
            {
                object objGrid = null;
                GridState gsGrid = null;

                if (oGrid != null)
                {
                    SetGridTop(oGrid);
                    gsGrid = oGrid.State;
                    objGrid = oGrid;
                }
                else
                {
                    gsGrid = (GridState)GetControlValueContaining("grevStatus");
                    objGrid = gsGrid;
                }

                if (objGrid != null)
                {
                    result += LoadReviewSubGrids(objGrid, dtMaster, dtChild);

                    for (int i = 0; i < dtMaster.Rows.Count; i++)
                    {
                        if (dtMaster.Rows[i].ItemArray[0].ToString()
                            != ProjectStatusEnum.Passed.ToString())
                        {
                            // Master cells in gcStatusR follow the Passed rule, keyed by the
                            // process state key at position 7.
                            gsGrid.SetCellForeground(
                                dtMaster.Rows[i].ItemArray[7].ToString(),
                                "gcStatusR", Color.Red);
                        }
                        else
                        {
                            gsGrid.SetCellForeground(
                                dtMaster.Rows[i].ItemArray[7].ToString(),
                                "gcStatusR", Color.Black);
                        }
                    }

                    gsGrid.Refresh(true);
                }
            }
            else if (bShowGrid == true)
            {
                if (oGrid != null)
                    oGrid.AddData(dtMaster);
                else
                {
                    GridState gsGrid = (GridState)GetControlValueContaining(
                        "grevStatus");

                    if (gsGrid != null)
                    {
                        gsGrid.ClearData();
                        gsGrid.Refresh(true);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the review sub grids.
        /// </summary>
        /// <param name="oGrid">grid.</param>
        /// <param name="dtMaster">master datatable.</param>
        /// <param name="dtChild">child datatable.</param>
        /// <returns></returns>
        public Result
            LoadReviewSubGrids(object oGrid, DataTable dtMaster, DataTable dtChild)
        {
            Result result = Result.Success;
            Grid oMainGrid = oGrid as Grid;

            if (dtMaster.Rows.Count > 0)
            {
                if (oMainGrid != null)
                {
                    oMainGrid.AddData(dtMaster);
                    // As in the open-case grid, the default text is red and detail rows are
                    // recolored one by one.
                    oMainGrid.ForeColor = Color.Red;

                    if (dtChild.Rows.Count > 0)
                    {
                        GridSubColumnBind oSubGrid = new GridSubColumnBind();

                        oMainGrid.Columns.Add(oSubGrid);
                        // This bind isn't hidden. Its key column stays visible and zooms into
                        // ProjReviewViewerApplet, calling back the method named
                        // ZoomReviewDelegate.
                        oSubGrid.PrimaryColumn = "gcProcessStateKeyR";
                        oMainGrid.SubDataSource = dtChild;

                        GridColumn oCol;
                        oCol = new GridColumn("gcKeyR", "Number", "gcKeyR");
                        oCol.ZoomColumn = "gcKeyR";
                        oCol.ZoomDelegate = "ZoomReviewDelegate";
                        oCol.Zoom = "Welririx.CDR.Project.ProjReviewViewerApplet";
                        oCol.DataType = DataType.Number;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcItemTypeR", "Type", "gcItemTypeR");
                        oCol.Width = 100;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcSeriesNumR", "#", "gcSeriesNumR");
                        oCol.Width = 30;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcItemDescriptionR", "Description", "gcItemDescriptionR");
                        oCol.Width = 200;
                        oCol.UseHTMLEditor = true;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcAssignedToR", "Assigned To", "gcAssignedToR");
                        oCol.Width = 100;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcDueDateR", "Due Date", "gcDueDateR");
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcItemStatusR", "Status", "gcItemStatusR");
                        oCol.Width = 100;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcProcessStateKeyR", "gcProcessStateKeyR", "gcProcessStateKeyR");
                        oCol.HideAlways = true;
                        oSubGrid.Columns.Add(oCol);
                        oSubGrid.AddStyleColumn();
                    }

                    foreach (DataRow dr in dtChild.Rows)
                    {
                        // Successful and Passed both give a black detail row.
                        oMainGrid.SetRowForeground(dr,
                            dr["gcStatusR"].ToString() == ProjectStatusEnum.Successful.ToString()
                            || dr["gcStatusR"].ToString() == ProjectStatusEnum.Passed.ToString() ?
                            Color.Black : Color.Red);
                    }
                }
                else
                {
                    GridState gsGrid = oGrid as GridState;

                    if (gsGrid != null)
                    {
                        gsGrid.AddData(dtMaster);
                        gsGrid.SubDataSource = dtChild;
                        gsGrid.Refresh(true);

                        foreach (DataRow dr in dtChild.Rows)
                        {
                            gsGrid.SetRowForeground(dr,
                                dr["gcStatusR"].ToString() == ProjectStatusEnum.Successful.ToString()
                                || dr["gcStatusR"].ToString() == ProjectStatusEnum.Passed.ToString() ?
                                Color.Black : Color.Red);
                        }
                    }
                }
            }

            return result;
        }

        public Result
            ZoomReviewDelegate()
        {
            // Callback after the review viewer closes: rebuilds only the review grid unless the
            // milestone changed.
            return ReloadFormAfterZoom(ProjectGridFlags.Reviews);
        }

        /// <summary>
        /// Loads the inspection status grid.
        /// </summary>
        /// <param name="dtStatus">status datatable.</param>
        /// <param name="bShowGrid">show grid flag.</param>
        /// <returns></returns>
        public Result
            LoadInspectionStatusGrid(DataTable dtStatus, bool bShowGrid)
        {
            Result result = Result.Success;
            DataTable dtMaster = new DataTable();
            DataTable dtChild = new DataTable();

            result += InitializeDatatable(ref dtMaster, ref dtChild, "Inspection");

            // Same layout and sorting as the review loader, with type 'Inspection' and the "I"
            // suffix.
            DataRow[] drPrimary = dtStatus.Select("gcType = 'Inspection' and gcTitle = 'Y'",
                "gcStatus, gcItemDescription DESC");
            if (drPrimary.Length > 0)
            {
                foreach (DataRow drChild in drPrimary)
                {
                    dtMaster.Rows.Add(new object[] {
                        drChild[0],
                        drChild[1],
                        drChild[2],
                        drChild[3],
                        drChild[4],
                        drChild[5],
                        drChild[6],
                        drChild[7],
                        drChild[8],
                        drChild[9],
                        drChild[10],
                        drChild[11]});
                }
            }

            drPrimary = dtStatus.Select("gcType = 'Inspection' and gcTitle = 'N'",
                "gcKey DESC");
            if (drPrimary.Length > 0)
            {
                foreach (DataRow drChild in drPrimary)
                {
                    dtChild.Rows.Add(new object[] {
                        drChild[0],
                        drChild[1],
                        drChild[2],
                        drChild[3],
                        drChild[4],
                        drChild[5],
                        drChild[6],
                        drChild[7],
                        drChild[8],
                        IsMinDate(drChild[9].ToString()),
                        drChild[10],
                        drChild[11],
                        drChild[12],
                        drChild[13]});
                }
            }

            Grid oGrid = (Grid)this.FindControl("gInspStatus");
            if (oGrid != null && bShowGrid == false)
            {
                GroupBox gb = (GroupBox)this.FindControl("gbStatus");
                if (gb != null)
                    gb.Controls.Remove(oGrid);
            }

            if (dtMaster.Rows.Count > 0 && bShowGrid != false) 
            {
                object objGrid = null;
                GridState gsGrid = null;

                if (oGrid != null)
                {
                    SetGridTop(oGrid);
                    gsGrid = oGrid.State;
                    objGrid = oGrid;
                }
                else
                {
                    gsGrid = (GridState)GetControlValueContaining("gInspStatus");
                    objGrid = gsGrid;
                }
                
                if (objGrid != null)
                {
                    result += LoadInspectionsSubGrids(objGrid, dtMaster, dtChild);

                    for (int i = 0; i < dtMaster.Rows.Count; i++)
                    {
                        if(dtMaster.Rows[i].ItemArray[0].ToString()
                            != ProjectStatusEnum.Passed.ToString())
                        {
                            // Master cells in gcStatusI follow the Passed rule, keyed by position
                            // 7.
                            gsGrid.SetCellForeground(
                                  dtMaster.Rows[i].ItemArray[7].ToString(),
                                "gcStatusI", Color.Red);
                        }
                        else
                        {
                            gsGrid.SetCellForeground(
                                dtMaster.Rows[i].ItemArray[7].ToString(),
                                "gcStatusI", Color.Black);
                        }
                    }

                    gsGrid.Refresh(true);
                }
            }
            else if (bShowGrid == true)
            {
                if (oGrid != null)
                    oGrid.AddData(dtMaster);
                else
                {
                    GridState gsGrid = (GridState)GetControlValueContaining(
                        "gInspStatus");

                    if (gsGrid != null)
                    {
                        gsGrid.ClearData();
                        gsGrid.Refresh(true);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the inspections sub grids.
        /// </summary>
        /// <param name="oGrid">grid.</param>
        /// <param name="dtMaster">master datatable.</param>
        /// <param name="dtChild">child datatable.</param>
        /// <returns></returns>
        public Result
            LoadInspectionsSubGrids(object oGrid, DataTable dtMaster, DataTable dtChild)
        {
            Result result = Result.Success;
            Grid oMainGrid = oGrid as Grid;

            if (dtMaster.Rows.Count > 0)
            {
                if (oMainGrid != null)
                {
                    oMainGrid.AddData(dtMaster);

                    if (dtChild.Rows.Count > 0)
                    {
                        GridSubColumnBind oSubGrid = new GridSubColumnBind();

                        oMainGrid.Columns.Add(oSubGrid);
                        oSubGrid.PrimaryColumn = "gcProcessStateKeyI";
                        oMainGrid.SubDataSource = dtChild;

                        GridColumn oCol;
                        oCol = new GridColumn("gcKeyI", "Number", "gcKeyI");
                        oCol.ZoomColumn = "gcKeyI";
                        oCol.ZoomDelegate = "ZoomInspectionDelegate";
                        oCol.Zoom = "Welririx.CDR.Project.ProjInspectionViewerApplet";
                        oCol.DataType = DataType.Number;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcItemTypeI", "Type", "gcItemTypeI");
                        oCol.Width = 100;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcSeriesNumI", "#", "gcSeriesNumI");
                        oCol.Width = 30;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcItemDescriptionI", "Description", "gcItemDescriptionI");
                        oCol.Width = 200;
                        oCol.UseHTMLEditor = true;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcAssignedToI", "Assigned To", "gcAssignedToI");
                        oCol.Width = 100;
                        oSubGrid.Columns.Add(oCol);
                        // The due date appears under the heading Scheduled; only this sub-grid
                        // shows the partial flag from gcIsPartialI.
                        oCol = new GridColumn("gcDueDateI", "Scheduled", "gcDueDateI");
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcIsPartialI", "Partial", "gcIsPartialI");
                        oCol.Width = 50;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcItemStatusI", "Status", "gcItemStatusI");
                        oCol.Width = 100;
                        oSubGrid.Columns.Add(oCol);
                        oCol = new GridColumn("gcProcessStateKeyI", "gcProcessStateKeyI", "gcProcessStateKeyI");
                        oCol.HideAlways = true;
                        oSubGrid.Columns.Add(oCol);
                        oSubGrid.AddStyleColumn();
                    }

                    foreach (DataRow dr in dtChild.Rows)
                    {
                        // Successful and Passed both give a black detail row.
                        oMainGrid.SetRowForeground(dr,
                            dr["gcStatusI"].ToString() == ProjectStatusEnum.Successful.ToString() ||
                            dr["gcStatusI"].ToString() == ProjectStatusEnum.Passed.ToString()?
                            Color.Black : Color.Red);
                    }
                }
                else
                {
                    GridState gsGrid = oGrid as GridState;

                    if (gsGrid != null)
                    {
                        gsGrid.AddData(dtMaster);
                        gsGrid.SubDataSource = dtChild;
                        gsGrid.Refresh(true);

                        foreach (DataRow dr in dtChild.Rows)
                        {
                            gsGrid.SetRowForeground(dr,
                                dr["gcStatusI"].ToString() == ProjectStatusEnum.Successful.ToString() ||
                                dr["gcStatusI"].ToString() == ProjectStatusEnum.Passed.ToString() ?
                                Color.Black : Color.Red);
                        }
                    }
                }
            }

            return result;
        }

        public Result
            ZoomInspectionDelegate()
        {
            // Callback after the inspection viewer closes: rebuilds only the inspection grid
            // unless the milestone changed.
            return ReloadFormAfterZoom(ProjectGridFlags.Inspections);
        }

        /// <summary>
        /// Loads the planning condition status grid.
        /// </summary>
        /// <param name="dtStatus">status datatable.</param>
        /// <returns></returns>
        public Result
            LoadPlanningConditionStatusGrid(DataTable dtStatus)
        {
            Result result = Result.Success;
            DataTable dtMaster = new DataTable();
            DataTable dtChild = new DataTable();

            result += InitializeDatatable(ref dtMaster, ref dtChild, "Planning Condition");

            foreach (DataRow dRow in dtStatus.Rows)
            {
                // Rows are found by column 4, with no title/detail split. The master row is laid
                // out differently from the other grids: position 3 takes column 0, position 7 gets
                // the constant "1", positions 6, 8 and 9 are blank, and position 10 takes column
                // 6.
                if (dRow[4].ToString() == "Planning Condition")
                {
                    dtMaster.Rows.Add(new object[] {
                        dRow[3],
                        dRow[1],
                        dRow[2],
                        dRow[0],
                        dRow[4],
                        dRow[5],
                       "",
                       "1",
                       "",
                       "",
                       dRow[6]
                       }
                    );
                }
            }

            Grid oGrid = (Grid)this.FindControl("gPlanCondStatus");
            // Like required fields, this grid takes no show flag and is removed only when no
            // planning-condition rows were found.
            if (oGrid != null && dtMaster.Rows.Count == 0)
            {
                GroupBox gb = (GroupBox)this.FindControl("gbStatus");
                if (gb != null)
                    gb.Controls.Remove(oGrid);
            }

            if (dtMaster.Rows.Count > 0)
            {
                if (oGrid != null)
                {
                    SetGridTop(oGrid);
                    oGrid.AddData(dtMaster);
                    for (int i = 0;
                        i < dtMaster.Rows.Count; i++)
                    {
                        // Only rows whose position 3 equals the name of PlanningStatus.Failed get
                        // a red gcStatusPC cell, keyed by position 5 (gcKeyPC); other rows keep
                        // the grid's default color.
                        if (dtMaster.Rows[i].ItemArray[3].ToString() == PlanningStatus.Failed.ToString())
                        {
                            oGrid.State.SetCellForeground(
                                dtMaster.Rows[i].ItemArray[5].ToString(),
                                "gcStatusPC", Color.Red);
                        }
                    }
                }
                else
                {
                    GridState gsGrid = (GridState)GetControlValueContaining(
                        "gPlanCondStatus");

                    if (gsGrid != null)
                    {
                        gsGrid.AddData(dtMaster);
                        gsGrid.Refresh(true);
                    }

                }
            }

            return result;
        }

        public Result
            OnZoomPlanningCondition(params object[] obj)
        {
            Result result = Result.Success;
            
            IProjectApplication objAppl =
                    (IProjectApplication)CompList.GetByID(m_Project);
            if(objAppl != null)
            {
                // obj[0] carries the planning condition key from the zoom; text that isn't an
                // integer throws FormatException.
                int iPlanCondKey = int.Parse(obj[0].ToString());

                // The editor opens as a child applet with ZoomPlanCondDelegate registered as its
                // callback. It receives the condition key, the application key and the application
                // object.
                result = CallChildApplet("Welririx.CDR.Planning.PlanConditionEditorPROJApplet",
                    new Welririx.UI.Web.Events.EventDelegate(ZoomPlanCondDelegate),
                    true, false, iPlanCondKey, objAppl.ProjectApplicationKey, objAppl);
            }

            return result;
        }

        /// <summary>
        /// Callback after the planning condition editor closes. It follows ReloadFormAfterZoom for
        /// the planning-condition grid, but on a milestone change it sets only the status and
        /// process-state boxes.
        /// </summary>
        public Result
            ZoomPlanCondDelegate(params object[] obj)
        {
            Result result = Result.Success;
            int iCurKey = 1;

            IProjectApplication objApplication =
                    (IProjectApplication)CompList.GetByID(m_Project);
            if (objApplication != null)
            {
                // The key is read before Clear and set back afterward, so LoadByKey reloads the
                // same application with recursive collection processing on.
                iCurKey = objApplication.ProjectApplicationKey;

                objApplication.Clear();
                objApplication.ProcessCollectionsRecursively = true;
                objApplication.ProjectApplicationKey = iCurKey;
                result = objApplication.LoadByKey();

                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    // The cast relies on InitialLoad having stored the milestone key. If the
                    // reloaded process state key still matches, only the planning grid is rebuilt;
                    // otherwise the whole view is swapped in again and the status and
                    // process-state boxes get the new codes.
                    int iCurrentMilestone = (int)GetStateValue(m_CurrentMilestone);

                    if (iCurrentMilestone == objApplication.ProcessState.ProcessStateKey)
                    {
                        result = LoadStatusGrid(ShowAllFlag, ProjectGridFlags.PlanningConditions);
                    }
                    else
                    {
                        result += SwapView("uccStatusGrids", PagePath + "/ProjStatusGrids.ascx");
                        SetControlValue(GetDecoratedName("ebStatus"), objApplication.ProjectApplicationStatus.Code);
                        SetControlValue(GetDecoratedName("ebProcessState"), objApplication.ProcessState.Code);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the miscellaneous status grid.
        /// </summary>
        /// <param name="dtStatus">status datatable.</param>
        /// <param name="bShowGrid">show grid flag.</param>
        /// <returns></returns>
        public Result
            LoadMiscellaneousStatusGrid(DataTable dtStatus, bool bShowGrid)
        {
            Result result = Result.Success;
            DataTable dtMaster = new DataTable();
            DataTable dtChild = new DataTable();

            result += InitializeDatatable(ref dtMaster, ref dtChild, "Miscellaneous");

            foreach (DataRow dRow in dtStatus.Rows)
            {
                // Formula rows feed the miscellaneous grid. Positions 6, 8 and 9 are blanked, and
                // position 7 takes column 7, which also identifies the row for coloring.
                if (dRow[4].ToString() == "Formula")
                {
                    dtMaster.Rows.Add(new object[] {
                        dRow[3],
                        dRow[1],
                        dRow[2],
                        dRow[3],
                        dRow[4],
                        dRow[5],
                       "",
                       dRow[7],
                       "",
                       "",
                       dRow[10],
                       dRow[11]
                       }
                    );
                }
            }

            Grid oGrid = (Grid)this.FindControl("gMiscStatus");
            if (oGrid != null && bShowGrid == false)
            {
                GroupBox gb = (GroupBox)this.FindControl("gbStatus");
                if (gb != null)
                    gb.Controls.Remove(oGrid);
            }

            if (dtMaster.Rows.Count > 0 && bShowGrid != false)
            {
                if (oGrid != null)
                {
                    SetGridTop(oGrid);
                    oGrid.AddData(dtMaster);

                    for (int i = 0;
                        i < dtMaster.Rows.Count; i++)
                    {
                        // A status cell containing "Pending" anywhere, the first character
                        // included, turns red; other cells are black. Example: "Pending Review"
                        // gives IndexOf 0, so it is red.
                        if (dtMaster.Rows[i].ItemArray[3].ToString().IndexOf("Pending") != -1)
                        {
                            oGrid.State.SetCellForeground(
                                dtMaster.Rows[i].ItemArray[7].ToString(),
                                "gcItemStatusM", Color.Red);
                        }
                        else
                        {
                            oGrid.State.SetCellForeground(
                                dtMaster.Rows[i].ItemArray[7].ToString(),
                                "gcItemStatusM", Color.Black);
                        }
                    }
                }
                else
                {
                    // The GridState path loads and refreshes the data without any coloring.
                    GridState gsGrid = (GridState)GetControlValueContaining(
                        "gMiscStatus");

                    if (gsGrid != null)
                    {
                        gsGrid.AddData(dtMaster);
                        gsGrid.Refresh(true);
                    }

                }
            }
            else if (bShowGrid == true)
            {
                if (oGrid != null)
                    oGrid.AddData(dtMaster);
                else
                {
                    GridState gsGrid = (GridState)GetControlValueContaining(
                        "gMiscStatus");

                    if (gsGrid != null)
                    {
                        gsGrid.ClearData();
                        gsGrid.Refresh(true);
                    }
                }
            }

            return result;
        }

        #endregion

        #region ControlSpecific (OnClicks & OnCheckedChanged)

        public Result
            OnShowAllChecked()
        {
            Result result = Result.Success;

            // Saves the new checkbox value, then swaps in the "uccStatusGrids" view that
            // InitialLoad(string) fills, where cbShowAll is read again.
            this.ShowAllFlag =
                (bool)GetControlValue("cbShowAll");

            result += SwapView("uccStatusGrids", PagePath + "/ProjStatusGrids.ascx");

            return result;
        }

        public Result OnApplicationNumberZoom()
        {
            Result result = Result.Success;

            IProjectApplication proj =
                (IProjectApplication)CompList.GetByID(m_Project);

            // The viewer opens only for a loaded application whose key exceeds
            // CDRBaseIntegerConstants.ONE, with null as the callback; otherwise nothing happens
            // and Success is returned.
            if (proj != null &&
                proj.ProjectApplicationKey > CDRBaseIntegerConstants.ONE)
                result = CallChildApplet("Welririx.CDR.Project.ProjApplicationViewerApplet",
                                          null, proj.ProjectApplicationKey);

            return result;
        }

        #endregion ControlSpecific (OnClicks & OnCheckedChanged)

        #region PrivateImplementation

        /// <summary>
        /// Shows the grids.
        /// </summary>
        /// <param name="oProject">project application.</param>
        /// <returns></returns>
        private Result ShowGrids(IProjectApplication oProject)
        {
            Result result = Result.Success;
            // A new struct starts all false; the assignments below make required fields the one
            // category on by default.
            ShowProjectGrid objGridSettings = new ShowProjectGrid();

            // Initialize setting flags.
            objGridSettings.Conditions = false;
            objGridSettings.Fees = false;
            objGridSettings.Inspections = false;
            objGridSettings.Miscellaneous = false;
            objGridSettings.OpenCases = false;
            objGridSettings.RequiredFields = true;
            objGridSettings.Reviews = false;
            objGridSettings.PlanningConditions = false;
            objGridSettings.ProfessionalLicenses = false;

            // When the current milestone isn't valid, only the required-field and miscellaneous
            // grids are enabled, and no status checks or planning conditions are consulted.
            if (!oProject.IsCurrentMilestoneValid())
            {
                objGridSettings.Miscellaneous = true;
            }
            else
            {
                IProcessStateStatusCheckCollection colChecksCollection =
                        (IProcessStateStatusCheckCollection)ServerApplication.NewComponent(
                        "Welririx.CDR.Project.ProcessStateStatusCheckCollection", null, CurrentUser);

                if (colChecksCollection != null)
                {
                    // Loads the status check definitions for the application's current process
                    // state; each effective one switches on its category.
                    colChecksCollection.ProcessState =
                        oProject.ProcessState.ProcessStateKey;

                    result = colChecksCollection.Load();

                    // A failed load is returned to InitialLoad(string), which then skips
                    // LoadStatusGrid. The flags are saved at the end in every case.
                    if (result.IsSuccess && result != Result.NoDataFound)
                    {
                        foreach (IProcessStateStatusCheck check in colChecksCollection)
                        {
                            // Checks that aren't effective are ignored. Condition and
                            // IssueCondition share the conditions grid, and a formula check
                            // enables the miscellaneous grid only when its handler key exceeds
                            // CDRBaseIntegerConstants.ONE.
                            if (check.IsEffective)
                                switch (check.CheckType)
                                {
                                    case ProjectProcessStateCheckType.OpenCase:
                                        objGridSettings.OpenCases = true;
                                        break;
                                    case ProjectProcessStateCheckType.Condition:
                                    case ProjectProcessStateCheckType.IssueCondition:
                                        objGridSettings.Conditions = true;
                                        break;
                                    case ProjectProcessStateCheckType.Fee:
                                        objGridSettings.Fees = true;
                                        break;
                                    case ProjectProcessStateCheckType.Inspection:
                                        objGridSettings.Inspections = true;
                                        break;
                                    case ProjectProcessStateCheckType.Review:
                                        objGridSettings.Reviews = true;
                                        break;
                                    case ProjectProcessStateCheckType.ProfLicense:
                                        objGridSettings.ProfessionalLicenses = true;
                                        break;
                                    case ProjectProcessStateCheckType.Formula:
                                        if (check.CheckFormula.HandlerKey > CDRBaseIntegerConstants.ONE)
                                            objGridSettings.Miscellaneous = true;
                                        break;
                                }
                        }
                    }
                }

                // Planning conditions are flagged whenever the application has any, independent of
                // the status checks.
                if (oProject.PlanningConditions.Count > 0)
                    objGridSettings.PlanningConditions = true;
            }

            // The struct is stored boxed; LoadGridWithStyle unboxes it back to ShowProjectGrid.
            SaveStateValue(m_ShowGrid, (object)objGridSettings);

            return result;
        }

        /// <summary>
        /// Loads the status grids.
        /// </summary>
        /// <param name="bShowAll">show all flag.</param>
        /// <param name="flags">grids to load.</param>
        /// <returns></returns>
        private Result
            LoadStatusGrid(bool bShowAll, ProjectGridFlags flags)
        {
            Result result = Result.Success;

            // Nothing is loaded when the application isn't in CompList. Otherwise the required
            // status codes from GetStatusCheckStatusCodes go, with the show-all flag, into
            // CheckApplicationStatus.
            IProjectApplication proj =
                (IProjectApplication)CompList.GetByID(m_Project);

            if (proj != null)
            {
                DataTable dtStatus = new DataTable();
                // The status table is filled by reference, and the result of
                // CheckApplicationStatus is not kept. An empty table is still passed on so the
                // grid loaders can clear their grids.
                proj.CheckApplicationStatus(bShowAll, ref dtStatus,GetStatusCheckStatusCodes(proj) );
                if (dtStatus != null)
                {
                    // The one status table feeds every category loader selected by flags.
                    result = LoadGridWithStyle(dtStatus, true, flags);
                }
            }

            return result;
        }

        /// <summary>
        /// Loads the grid with style.
        /// </summary>
        /// <param name="dtStatus">status datable.</param>
        /// <param name="bColorTitleBackGround">color row flag.</param>
        /// <returns></returns>
        private Result
            LoadGridWithStyle(DataTable dtStatus, bool bColorTitleBackGround, ProjectGridFlags flags)
        {
            Result result = Result.Success;
            // Reads the flags ShowGrids saved, so ShowGrids must have run in this applet's state
            // first.
            ShowProjectGrid objGridSettings = (ShowProjectGrid)this.GetStateValue(m_ShowGrid);

            // Loaders run in this fixed order, which is also the top-to-bottom stacking order,
            // since each grid placed takes the next GridTop. Example: after GridTop = 0, if only
            // the review and fee grids are placed, reviews sit at Top 0 and fees at 400. Each call
            // overwrites result, so with All the returned value is the miscellaneous loader's.
            if (flags == ProjectGridFlags.Reviews || flags == ProjectGridFlags.All)
                result = LoadReviewStatusGrid(dtStatus, objGridSettings.Reviews);

            if (flags == ProjectGridFlags.Inspections || flags == ProjectGridFlags.All)
                result = LoadInspectionStatusGrid(dtStatus, objGridSettings.Inspections);

            if (flags == ProjectGridFlags.PlanningConditions || flags == ProjectGridFlags.All)
                result = LoadPlanningConditionStatusGrid(dtStatus);

            if (flags == ProjectGridFlags.Conditions || flags == ProjectGridFlags.All)
                result = LoadConditionStatusGrid(dtStatus, objGridSettings.Conditions);

            if (flags == ProjectGridFlags.ProfessionalLicenses || flags == ProjectGridFlags.All)
                result = LoadLicenseStatusGrid(dtStatus, objGridSettings.ProfessionalLicenses);
            
            if (flags == ProjectGridFlags.Fees || flags == ProjectGridFlags.All)
                result = LoadFeeStatusGrid(dtStatus, objGridSettings.Fees);
            
            if (flags == ProjectGridFlags.OpenCases || flags == ProjectGridFlags.All)
                result = LoadOpenCaseStatusGrid(dtStatus, objGridSettings.OpenCases);
            
            if (flags == ProjectGridFlags.RequiredFields || flags == ProjectGridFlags.All)
                result = LoadRequiredFieldsStatusGrid(dtStatus);
            
            if (flags == ProjectGridFlags.Miscellaneous || flags == ProjectGridFlags.All)
                result = LoadMiscellaneousStatusGrid(dtStatus, objGridSettings.Miscellaneous);
            
            return result;
        }

        /// <summary>
        /// Decorates the grid.
        /// </summary>
        /// <param name="dtChild">child datatable.</param>
        /// <returns></returns>
        public Result DecorateGrid(DataTable dtChild)
        {
            Result result = Result.Success;
            bool bTitleColored = true;
            // Styles the review grid using row keys built from each row's position in dtChild:
            // "_AUTOKEY_0", "_AUTOKEY_1", and so on.
            Grid oGrid = (Grid)this.FindControl("grevStatus");
            int i = 0;

            if (oGrid != null)
            {
                string rowKey;


                foreach (DataRow drChild in dtChild.Rows)
                {
                    rowKey = "";

                    rowKey = "_AUTOKEY_" + i.ToString();

                    if (rowKey != null && rowKey.Length > 0)
                    {
                        // Title rows (column 1 "Y") get a background of RGB 240, 238, 230, then
                        // SetRowStyle(true, false, false) if that succeeded. Non-title rows whose
                        // column 0 equals the name of ProjectStatusEnum.Failed get red text.
                        if (drChild[1].ToString() == "Y")
                        {
                            if (bTitleColored)
                                result = oGrid.SetRowBackground(rowKey,
                                    System.Drawing.Color.FromArgb(240, 238, 230));
                            if (result.IsSuccess)
                                result = oGrid.SetRowStyle(rowKey, true, false, false);
                        }
                        else if (drChild[0].ToString() == ProjectStatusEnum.Failed.ToString())
                            result = oGrid.SetRowForeground(rowKey,
                                System.Drawing.Color.Red);

                        // The status cell turns red only when the previous call succeeded and
                        // column 3 contains "Pending" after its first character. "Not Pending"
                        // gives 4 and is colored; "Pending" gives 0 and is not.
                        if (result.IsSuccess &&
                            drChild[3].ToString().IndexOf("Pending") > 0)
                        {
                            result = oGrid.SetCellForeground(rowKey, "gcItemStatus",
                               System.Drawing.Color.Red);
                        }
                    }

                    i++;
                }
            }

            return result;
        }

        /// <summary>
        /// Initializes the datatable.
        /// </summary>
        /// <param name="dtMaster">master datatable.</param>
        /// <param name="dtChild">child datatable.</param>
        /// <param name="StatusType">status type.</param>
        /// <returns></returns>
        public Result
            InitializeDatatable(ref DataTable dtMaster,
                ref DataTable dtChild, string StatusType)
        {
            string sType = "";

            // Maps each category name to the suffix appended to every column name so the grids'
            // columns are distinct. "Fee" gives gcStatusFee and "Required License" gives
            // gcStatusPF; an unrecognized name leaves the suffix empty.
            switch (StatusType)
            {
                case "Review":
                    sType = "R";
                    break;
                case "Inspection":
                    sType = "I";
                    break;
                case "Hearing":
                    sType = "H";
                    break;
                case "Fee":
                    sType = "Fee";
                    break;
                case "Condition":
                    sType = "C";
                    break;
                case "Open Case":
                    sType = "OC";
                    break;
                case "Required":
                    sType = "RF";
                    break;
                case "Required License":
                    sType = "PF";
                    break;
                case "Miscellaneous":
                    sType = "M";
                    break;
                case "Planning Condition":
                    sType = "PC";
                    break;
            }

            Result result = Result.Success;
            DataTable dtParent = new DataTable();
            DataTable dtChLd = new DataTable();

            // Column order is a contract, because the loaders fill rows by position: 0 status, 1
            // title, 2 description, 3 item status, 4 type, 5 key, 7 process state key. Key columns
            // are int; the rest are strings.
            dtParent.Columns.Add("gcStatus" + sType, typeof(string));
            dtParent.Columns.Add("gcTitle" + sType, typeof(string));
            dtParent.Columns.Add("gcItemDescription" + sType, typeof(string));
            dtParent.Columns.Add("gcItemStatus" + sType, typeof(string));
            dtParent.Columns.Add("gcType" + sType, typeof(string));
            dtParent.Columns.Add("gcKey" + sType, typeof(int));
            dtParent.Columns.Add("gcDPDesc" + sType, typeof(string));
            dtParent.Columns.Add("gcProcessStateKey" + sType, typeof(int));
            dtParent.Columns.Add("gcAssignedTo" + sType, typeof(string));
            dtParent.Columns.Add("gcDueDate" + sType, typeof(string));
            dtParent.Columns.Add("gcSop" + sType, typeof(string));
            dtParent.Columns.Add("gcItemType" + sType, typeof(string));

            // The copies replace the caller's tables through the ref parameters, so whatever
            // tables were passed in are discarded.
            dtMaster = dtParent.Copy();

            dtChLd.Columns.Add("gcStatus" + sType, typeof(string));
            dtChLd.Columns.Add("gcTitle" + sType, typeof(string));
            dtChLd.Columns.Add("gcItemDescription" + sType, typeof(string));
            dtChLd.Columns.Add("gcItemStatus" + sType, typeof(string));
            dtChLd.Columns.Add("gcType" + sType, typeof(string));
            dtChLd.Columns.Add("gcKey" + sType, typeof(int));
            dtChLd.Columns.Add("gcDPDesc" + sType, typeof(string));
            dtChLd.Columns.Add("gcProcessStateKey" + sType, typeof(int));
            dtChLd.Columns.Add("gcAssignedTo" + sType, typeof(string));
            dtChLd.Columns.Add("gcDueDate" + sType, typeof(string));
            dtChLd.Columns.Add("gcSop" + sType, typeof(string));
            dtChLd.Columns.Add("gcItemType" + sType, typeof(string));
            // Only the child table has series number and partial columns, so detail rows can carry
            // 14 values while master rows carry at most 12.
            dtChLd.Columns.Add("gcSeriesNum" + sType, typeof(string));
            dtChLd.Columns.Add("gcIsPartial" + sType, typeof(string));

            dtChild = dtChLd.Copy();

            return result;
        }

        private string IsMinDate(string date)
        {
            string sDate = "";
            string sMinDate = DateTime.MinValue.ToString();
            // Returns the input unchanged unless it is empty or appears inside DateTime.MinValue's
            // current-culture string, in which case it returns empty. The whole minimum-value
            // text, or its date part alone, becomes blank.
            int iLen = date.Length;

            if (iLen > 0 && sMinDate.IndexOf(date) == -1)
                sDate = date;

            return sDate;
        }

        private void SetGridTop(Welririx.UI.Web.Controls.Grid grid)
        {
            // Each call uses up one GridTop value, so it runs once per grid placed. The Top style
            // gets a bare number such as "400", with no unit.
            grid.Style["Top"] = GridTop.ToString();
        }

        /// <summary>
        /// Reloads the form after zoom.
        /// </summary>
        /// <returns></returns>
        private Result ReloadFormAfterZoom(ProjectGridFlags GridFlags)
        {
            // Shared by the review, inspection and open-case zoom callbacks. It reloads the
            // application from its stored key, then compares the process state key with the
            // milestone saved at initial load.
            Result result = Result.Success;
            int iCurKey = 1;

            IProjectApplication objApplication =
                    (IProjectApplication)CompList.GetByID(m_Project);
            if (objApplication != null)
            {
                // The key is read before Clear and restored afterward, so LoadByKey reloads the
                // same application with recursive collection processing on.
                iCurKey = objApplication.ProjectApplicationKey;

                objApplication.Clear();
                objApplication.ProcessCollectionsRecursively = true;
                objApplication.ProjectApplicationKey = iCurKey;
                result = objApplication.LoadByKey();

                if (result.IsSuccess && !result.IsNoDataFound)
                {
                    int iCurrentMilestone = (int)GetStateValue(m_CurrentMilestone);

                    // Same milestone: only the zoomed category's grid is rebuilt from a fresh
                    // status table. New milestone: the grid view is swapped in again, and the
                    // status, process-state and comments boxes get the reloaded values.
                    if (iCurrentMilestone == objApplication.ProcessState.ProcessStateKey)
                    {
                        result = LoadStatusGrid(ShowAllFlag, GridFlags);
                    }
                    else
                    {
                        result += SwapView("uccStatusGrids", PagePath + "/ProjStatusGrids.ascx");
                        SetControlValue(GetDecoratedName("ebStatus"), objApplication.ProjectApplicationStatus.Code);
                        SetControlValue(GetDecoratedName("ebProcessState"), objApplication.ProcessState.Code);
                        SetControlValue(GetDecoratedName("hcComments"), objApplication.ProcessState.Comments);
                    }
                }
            }

            return result;
        }

        #endregion PrivateImplementation

    }
}
