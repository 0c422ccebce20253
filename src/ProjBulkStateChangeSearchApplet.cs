/*
 * Search applet for picking project applications whose state is to change in bulk. InitView loads
 * the search control from the applet's page path, and PerformSearch runs the base search without
 * adding any where conditions of its own. OnChangeAPState collects the ProjectApplicationKey
 * values of the selected grid rows and passes them to a child applet, or shows a message when
 * there are none.
 */
using System;
using System.Web;
using System.Collections;
using Welririx.Utility.Exceptions;
using Welririx.Utility.Log;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;
using Welririx.Security;
using Welririx.Generic;
using Welririx.Common;
using Welririx.CDR.Common;
using Welririx.CDR.Common.CdrLib;
using Welririx.Common.CaseSummaryReport;
using Welririx.Corrections.WorkProgram;
using Welririx.Cat;
using Welririx.Profile;
using Welririx.Corrections.Common;
using Welririx.Common.CustomerProfile;
using Welririx.Common.PropertyProfile;
using Welririx.Corrections.CaseProfile;
using Welririx.Search;
using Welririx.CDR.Course;
using Welririx.CDR;
using Welririx.CDR.Project;
using System.Web.UI;

namespace Welririx.CDR.Project
{
    public class ProjBulkStateChangeSearchApplet : Welririx.Search.SearchApplet
	{       
        public ProjBulkStateChangeSearchApplet() : base()
        {
        }
        
        public override Welririx.Core.Result InitView()
		{
			return base.InitView(this.PagePath + "/" + "ProjBulkStateChangeSearch.ascx");
        }

        public override Welririx.Core.Result PerformSearch()
        {
            Result r = Result.Success;
            // Passed empty, so this applet adds no where conditions of its own.
            DBOperativeCollection whereOps = new DBOperativeCollection();
          
            r = base.PerformSearchAddingWhereOps(whereOps);
                        
            return r;
        }

        public void OnChangeAPState()
        {
            int[] aryAPKeys = null;
            aryAPKeys = GetProjectApplicationKey();

            // A null array means no rows were selected or no grid state was found, so the user is
            // asked to select a row instead of the child applet being opened.
            if (aryAPKeys != null)
            {
                base.CallChildApplet("Welririx.CDR.Project.ProjBulkChangeStateApplet", null, aryAPKeys);
            }
            else
            {
                this.OpenMessageBox("Select a row from the grid.");
            }
        }

        /// <summary>
        /// Returns one ProjectApplicationKey per selected grid row in SelectedRows order, or null
        /// when nothing is selected; for example, two selected rows whose key cells hold 15 and 42
        /// give {15, 42}.
        /// </summary>
        private int[] GetProjectApplicationKey()
        {
            int[] result = null;
            string key = "";
            // The grid is matched by the key's suffix rather than the full key, and the first
            // match wins.
            foreach (System.Collections.DictionaryEntry entry in base.VContext.ControlValues)
            {
                // Find grid control
                if (entry.Key.ToString().EndsWith("gdSearch"))
                {
                    key = entry.Key.ToString();
                    break;
                }
            }

            if (key != null)
            {
                GridState grid = base.GetControlValue(key) as GridState;
                if (grid != null && grid.SelectedRows.Count > 0)
                {
                    result = new int[grid.SelectedRows.Count];
                    int i = 0;
                    foreach (GridState.GridRow currentRow in grid.SelectedRows)
                    {
                        foreach (GridState.GridCell currentCell in currentRow.Cells)
                        {
                            // Only the cell bound to ProjectApplication.ProjectApplicationKey is
                            // read; int.Parse throws if its value is not an integer, and a row
                            // with no such cell leaves its slot at 0.
                            if (currentCell.Column.ID != null && currentCell.Column.Bind.CompareTo("ProjectApplication.ProjectApplicationKey") == 0)
                            {
                                result[i] = int.Parse(currentCell.Value.ToString());
                                break;
                            }
                        }
                        // Advanced once per row, not per match, so the positions in the result
                        // stay aligned with the selected rows.
                        i++;
                    }
                }
            }

            return result;
        }
	}
}
