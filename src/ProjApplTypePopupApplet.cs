/*
 * Drives a search popup over CDR.Project ApplicationType records. An InitView overload stores the
 * access options in applet state and opens ProjApplTypePopup.ascx. PerformSearch then normalises
 * the incoming criteria and appends a non-null criterion. It also adds date-window groups when
 * GetDecoratedName gives no name for ckEffectiveOnly or that control is true, and then calls the
 * base search. When RestrictResults is set, LoadGridData drops rows the current user has no right
 * for before the base grid load. The state keys AccessPath, RestrictResults and UseJobEst are
 * written by the InitView overloads and cleared together in CleanUpStateSettings.
 */
using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using Welririx.UI.Web.Controls;
using Welririx.Search;
using Welririx.Core;
using Welririx.Core.Query;
using Welririx.Core.Data;
using Welririx.Core.BLL;
using Welririx;
using Welririx.Security;
using System.Data;
using Welririx.Core.Data.Paging;
namespace Welririx.CDR.Project
{
	/// <summary>
	/// ApplTypePopupApplet
	/// 
	/// Defines an ProjAppTypePopup.
	/// </summary>
	public class ProjApplTypePopupApplet : SearchApplet
	{
		/// <summary>
		/// Constructor.
		/// </summary>
		public ProjApplTypePopupApplet() 
		{
			DefaultTitle = "Project Application Type Popup";
		}
        
		#region Properties

        /// <summary>
        /// Suffix appended after the type name in each rights path checked by
        /// RemoveTypesWithoutAccess; it reads as an empty string when GetStateValue returns null.
        /// </summary>
        protected string AccessPath
        {
            get
            {
                if (GetStateValue("AccessPath") != null)
                    return GetStateValue("AccessPath").ToString();
                else
                    return "";
            }
            set
            {
                this.SaveStateValue("AccessPath", value);
            }
        }


        /// <summary>
        /// When true, LoadGridData filters rows by access right; the getter casts the stored value
        /// straight to bool, so only a bool may be saved, and absence reads as false.
        /// </summary>
        protected bool RestrictResults
        {
            get
            {
                if (GetStateValue("RestrictResults") != null)
                    return (bool)GetStateValue("RestrictResults");
                else
                    return false;
            }
            set
            {
                this.SaveStateValue("RestrictResults", value);
            }
        }

        /// <summary>
        /// Stored under the key UseJobEst rather than the property name; in the code shown only
        /// InitView(bool, bool) sets it and CleanUpStateSettings clears it.
        /// </summary>
        protected bool UseJobEstimation
        {
            get
            {
                if (GetStateValue("UseJobEst") != null)
                {
                    return (bool)GetStateValue("UseJobEst");
                }
                return false;
            }
            set
            {
                this.SaveStateValue("UseJobEst", value);
            }
        }

		#endregion

        public override Result CleanUp()
        {
            Result returnObject = Result.Success;


            //  Call parent delegate (inter-applet communication)
            if (ParentDelegate.Moniker == "Welririx.CDR.Project.ProjectApplet")
            {
                // Only a parent whose Moniker matches that exact string is called back, with a
                // null argument, and this happens before base.CleanUp runs.
                CallParentDelegate("APTypePopupClosed", null);
            }

            // Now call parent's CleanUp()
            returnObject = base.CleanUp();


            return returnObject;
        }

        #region Views


        /// <summary>
        /// InitView
        /// </summary>
        public override Result InitView()
        {
            // Passes true with the control path and sets none of the three state values, so
            // anything an earlier opening stored stays in effect until CleanUpStateSettings runs.
            return base.InitView(true, PagePath + "/ProjApplTypePopup.ascx");
        }
        public Result InitView(bool modal)
        {
            // Both restriction values are reset here so a restricted earlier opening does not
            // carry over into this one.
            AccessPath = null;
            RestrictResults = false;
            return InitView(modal, true, PagePath + "/ProjApplTypePopup.ascx");
        }
        public Result InitView(bool modal, string AccPath)
        {
            // With RestrictResults on, every grid load checks each row against CurrentUser rights,
            // using AccPath as the suffix.
            AccessPath = AccPath;
            RestrictResults = true;
            return InitView(modal, true, PagePath + "/ProjApplTypePopup.ascx");
        }
        public Result InitView(bool modal, string AccPath, string sApplType)
        {
            // A null or empty type falls back to the restricted two-argument overload. Otherwise
            // ebApplType is pre-filled and an equality criterion on
            // ApplicationType.ApplicationType becomes the initial where collection.
            if (!string.IsNullOrEmpty(sApplType))
            {
                SetControlValue("ebApplType", sApplType);
                DBOperativeCollection where = new DBOperativeCollection();
                where.Add(new IDOperativeByCommonID("CDR.Project", "ApplicationType.ApplicationType", ComparisonOperator.Equal, sApplType));
                AccessPath = AccPath;
                RestrictResults = true;
                return InitView(modal, true, PagePath + "/ProjApplTypePopup.ascx", where);
            }
            else
                return InitView(modal, AccPath);
        }
        public Result InitView(bool modal, bool bUseJobEst)
        {
            // Unlike the other overloads, this one leaves AccessPath and RestrictResults
            // untouched, so their earlier state values persist.
            UseJobEstimation = bUseJobEst;
            return InitView(modal, true, PagePath + "/ProjApplTypePopup.ascx");
        }
        #endregion





        /// <summary>
        /// CleanUpStateSettings
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // Base state is cleared first, then the three keys this applet owns; any new state key
            // read by a property needs its own ClearStateValue here.
            base.CleanUpStateSettings ();
            ClearStateValue("AccessPath");
            ClearStateValue("RestrictResults");
            ClearStateValue("UseJobEst");
        }


        /// <summary>
        /// PerformSearch
        /// </summary>
        protected override Result PerformSearch(DBOperativeCollection wheres, bool substitute)
        {
            Result returnObject = Result.Success;
            // Family and table used for every criterion this method adds and as the target of the
            // rename below.
            string sProdFamily = "CDR.Project";
            string sTable = "ApplicationType";

            // verify wheres is instantiated
            if (wheres == null)
                wheres = new DBOperativeCollection();
            // check for empty/null key value sent from search field
            else if (wheres.Count > 0 && wheres[0].Value != null && wheres[0].Value.ToString().Length == 0)
                wheres.RemoveAt(0);
            else
            {
                // transform family/table names as needed
                if (wheres.Count > 0)
                {
                    // Reached only when the first criterion is not an empty string, so after that
                    // removal the rest are not renamed; entries naming another family are
                    // rewritten to CDR.Project and ApplicationType.
                    foreach (IDOperative where in wheres)
                    {
                        for (int x = 0; x < where.ProductFamilyAndTableArray.Count; x++)
                        {
                            // Entries already on CDR.Project keep their table name, even when it
                            // is not ApplicationType.
                            if (where.ProductFamilyAndTableArray[x].sProductFamily.CompareTo(sProdFamily) != 0)
                            {
                                where.ProductFamilyAndTableArray[x].sProductFamily = sProdFamily;
                                where.ProductFamilyAndTableArray[x].sTable = sTable;
                            }
                        }
                    }
                }
            }
            // always filter out application types with null values for ApplicationType
            if (wheres != null)
            {
                // Added on every call, since wheres cannot be null by now. Example: one
                // empty-valued criterion is removed, then this entry and, with the effective
                // filter on, two nested groups are added, so the base search gets three items.
                wheres.Add(new IDOperativeByCommonID(sProdFamily, sTable + ".ApplicationType", ComparisonOperator.IsNot, "null"));

                /* if web parameter to exclude non-effective application types is null or true */
                string sEffectiveParm = GetDecoratedName("ckEffectiveOnly");
                // A missing decorated name counts as true; otherwise the control value is cast
                // straight to bool, so that control must hold a bool.
                if (sEffectiveParm == null || (bool)GetControlValue(sEffectiveParm))
                {
                    /* effective date must not be null */
                    DBOperativeCollection dboNest = new DBOperativeCollection();
                    // The effective-date bound uses GetDateNow, while the expiry bound below uses
                    // GetDateToday.
                    dboNest.Add(new IDOperativeByCommonID(sProdFamily, sTable + ".EffectiveDate",
                        ComparisonOperator.NotEqual, "null"));
                    /* effective date must be less than or equal to today */
                    dboNest.Add(new IDOperativeByCommonID(sProdFamily, sTable + ".EffectiveDate",
                        ComparisonOperator.LessThanOrEqual, ServerApplication.GetDateNow()));
                    // This nested pair is ANDed together and joined to the outer criteria as its
                    // own group.
                    wheres.Add(new IDOpNestCollection(dboNest, Concatinator.And, Concatinator.None));
                    /* expiration date must be null or greater than or equal to today */
                    DBOperativeCollection dboNest2 = new DBOperativeCollection();
                    dboNest2.Add(new IDOperativeByCommonID(sProdFamily, sTable + ".ExpireDate",
                        ComparisonOperator.Equal, "null"));
                    dboNest2.Add(new IDOperativeByCommonID(sProdFamily, sTable + ".ExpireDate",
                        ComparisonOperator.GreaterThanOrEqual, ServerApplication.GetDateToday()));
                    wheres.Add(new IDOpNestCollection(dboNest2, Concatinator.Or, Concatinator.None));
                }
            }

            // call base class implementation of PerformSearch
            returnObject = base.PerformSearch(wheres, substitute);

            return returnObject;
        }

        protected override Result LoadGridData(Welririx.Core.Data.Paging.DataTablePager table, GridState gridState)
        {
            Result returnObject = Result.Success;

            // Filtering runs before base.LoadGridData so the base sees only the rows that passed
            // the access check.
            if (RestrictResults)
            {
                returnObject += RemoveTypesWithoutAccess(ref table);
            }

            returnObject += base.LoadGridData(table, gridState);

            return returnObject;
        }

        private Result RemoveTypesWithoutAccess(ref DataTablePager table)
        {
            Result r = Result.Success;

            // Rows are gathered here and removed in the second loop so the collection is not
            // modified while the first loop enumerates it.
            System.Collections.ArrayList deleteTheseRows = new System.Collections.ArrayList();
            string sApplicationType;
            foreach (DataRow row in table.Rows)
            {
                // The cast expects APTYPE to hold a string in every row.
                sApplicationType = (string)row["APTYPE"];

                // For APTYPE ABC and an empty AccessPath the right checked is
                // CDR/Project/Application Types/ABC; AccessPath is appended directly after the
                // type with no separator added.
                if (!CurrentUser.HaveAccRight("CDR/Project/Application Types/" + sApplicationType + AccessPath))
                {
                    deleteTheseRows.Add(row);
                }

            }

            foreach (DataRow row in deleteTheseRows)
            {
                table.Rows.Remove(row);
            }

            // Returns Success however many rows were removed.
            return r;
        }
	}
}
