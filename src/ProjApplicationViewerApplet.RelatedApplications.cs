/*
 * Handles the project application viewer's actions for parent and child links, building links,
 * planning and associated-property grids, and the application lookup popups. Add and update
 * handlers prime a shared relationship component kept in CompList, record "IsAddNotUpdate" in
 * state, and open a modal editor. The editor's save, OnParentChildSave, reads that flag, validates
 * new links through ValidateNewRelationShip, then adds or updates the link and closes the modal.
 * Delete handlers take one deleted key from a grid and store the link type and key in state. They
 * then either open a confirmation window when inherited planning conditions exist, or call the
 * matching Delete...Link method, which reads the key back from state and refreshes the grids. The
 * popup methods put the target control's ID in the session under SessionPopupSource before calling
 * the child applet, and the close callbacks write the selected value back into that control.
 */
using System;
using System.Collections;

using Welririx.CDR.Project;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using System.Web.UI;
using System.Collections.Generic;
using System.Web;
using System.Web.SessionState;

namespace Welririx.CDR.Project
{
    public partial class ProjApplicationViewerApplet : ApplicationViewerBaseApplet
    {

        /// <summary>
        /// Returns either a localized error message or the literal "PASSES", which
        /// OnParentChildSave matches to decide whether to save. Checks run in order and the first
        /// failure wins: the number must load, must differ from this application's own number, must
        /// not be expired, and must not already be a child or parent, unless the match is the
        /// relationship being edited.
        /// </summary>
        public string ValidateNewRelationShip(IProjectApplication app, string addedNumber, IParentChildRelationship Relation)
        {
            string errorMsg = "";
            // A separate component is loaded by number, so the candidate's existence and expiry
            // are checked without touching the relationship held in CompList.
            IProjectApplication currentApplication = (IProjectApplication)this.NewComponent(typeof(ProjectApplication).FullName);
            currentApplication.ApplicationNumber = addedNumber;
            Result r = currentApplication.Load();
            if (r.IsNoDataFound)
            {
                // Each failure tries the localized string first, which LoadLocalString fills by
                // ref. The hard-coded English text is used only when that key has no entry.
                Result resultLocal = this.LoadLocalString(ref errorMsg, "NoAppExists");
                if (resultLocal.IsNoDataFound)
                {
                    errorMsg = "No application exists with this number.";
                }
                return errorMsg;
            }

            // Both sides are upper-cased, so "p-12" and "P-12" count as the same application.
            if (app.ApplicationNumber.ToUpper() == addedNumber.ToUpper())
            {
                Result resultLocal = this.LoadLocalString(ref errorMsg, "SelfRelation");
                if (resultLocal.IsNoDataFound)
                {
                    errorMsg = "Cannot make an application a parent or a child of itself.";
                }
                return errorMsg;
            }

            DateTime machineDateTime = System.DateTime.Now;
            // An expiry whose date equals the default DateTime date (year 1) is treated as no
            // expiry, and the expiry check is skipped.
            DateTime nullExpires = System.DateTime.Parse("01/01/0001");
            if (currentApplication.ExpireDateTime.Date != nullExpires.Date)
            {
                // Only dates are compared, so an application expiring today already counts as
                // expired. With expiry 10 March and today 10 March, >= is true.
                if (machineDateTime.Date >= currentApplication.ExpireDateTime.Date)
                {
                    Result resultLocal = this.LoadLocalString(ref errorMsg, "Expired");
                    if (resultLocal.IsNoDataFound)
                    {
                        errorMsg = "Expired application";
                    }
                    return errorMsg;
                }
            }

            // The key comparison excludes the relationship being edited itself, so re-saving an
            // existing link to the same child is not reported as a duplicate.
            foreach (IParentChildRelationship relation in app.ChildrenRelationships)
            {
                if (relation.ChildApplication.ApplicationNumber.ToUpper() == addedNumber.ToUpper() &&
                    Relation.ParentChildRelationshipKey != relation.ParentChildRelationshipKey)
                {
                    Result resultLocal = this.LoadLocalString(ref errorMsg, "AlreadyChild");
                    if (resultLocal.IsNoDataFound)
                    {
                        errorMsg = "Application is already a child.";
                    }
                    return errorMsg;
                }
            }

            // The same duplicate test as for children, run against the parent side of each
            // existing relationship.
            foreach (IParentChildRelationship relation in app.ParentRelationships)
            {
                if (relation.ParentApplication.ApplicationNumber.ToUpper() == addedNumber.ToUpper() &&
                    Relation.ParentChildRelationshipKey != relation.ParentChildRelationshipKey)
                {
                    Result resultLocal = this.LoadLocalString(ref errorMsg, "AlreadyParent");
                    if (resultLocal.IsNoDataFound)
                    {
                        errorMsg = "Application is already a parent.";
                    }
                    return errorMsg;
                }
            }
            // The sentinel string must match exactly what OnParentChildSave compares against; any
            // other return value is shown as a validation message.
            return "PASSES";
        }

        /// <summary>
        /// ===================================================
        /// Project-Parent Relationship Actions.
        /// ===================================================
        /// </summary>

        public Result OnParentAdd()
        {
            Result r = Result.Success;
            // m_Relationship identifies the shared relationship component that OnParentChildSave
            // later reads back. Clearing it gives the editor an empty relationship to fill in.
            IParentChildRelationship link = (IParentChildRelationship)CompList.GetByID(m_Relationship);
            link.Clear();
            // This flag must be stored before the modal opens, because the save reads it to choose
            // between validate-and-add and update.
            this.SaveStateValue("IsAddNotUpdate", true);

            r = OpenModalWindow(PagePath + "/ProjApplViewerRelationShipEditorParent.aspx", 575, 366, "Parent Relationship");
            return r;
        }

        /// <summary>
        /// obj[0] must be the relationship key as a boxed int. The shared component is cleared,
        /// keyed and loaded so the editor shows the existing link.
        /// </summary>
        public Result OnParentUpdate(params object[] obj)
        {
            Result r = Result.Success;
            IParentChildRelationship link = (IParentChildRelationship)CompList.GetByID(m_Relationship);
            link.Clear();
            link.ParentChildRelationshipKey = (int)obj[0];
            link.Load();
            // False sends the later save down the update path, which skips
            // ValidateNewRelationShip.
            this.SaveStateValue("IsAddNotUpdate", false);
            r = OpenModalWindow(PagePath + "/ProjApplViewerRelationShipEditorParent.aspx", 575, 366, "Parent Relationship");
            return r;
        }

        /// <summary>
        /// A new, separate component is used only to count inherited planning conditions. The
        /// actual delete happens in DeleteParentProjLink, which reads the key back from state
        /// rather than from the grid.
        /// </summary>
        public Result OnParentDelete()
        {
            Result r = Result.Success;
            IParentChildRelationship link = (IParentChildRelationship)this.NewComponent("Welririx.CDR.Project.ParentChildRelationship");
            IProjectApplication app = (IProjectApplication)CompList.GetByID(m_APPL);
            object o = this.GetControlValueContaining("grParents");
            if (o is GridState)
            {

                ArrayList deletedKeys = ((GridState)o).DeletedKeys;
                // Only a single deleted row is acted on. With zero or several deleted keys nothing
                // happens and Success is returned.
                if (deletedKeys.Count == 1)
                {
                  string key = deletedKeys[0].ToString();
                  // The key is converted from its string form through TypeDescriptor, so a
                  // non-numeric key throws here.
                  link.ParentChildRelationshipKey = (int)System.ComponentModel.TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(key);
        
                  // r is still Success at this point, so the key alone decides; keys of 0 or 1 are
                  // ignored.
                  if (r.IsSuccess && link.ParentChildRelationshipKey > 1)
                  {
                    // Type and key go into state because the confirmation page runs in a later
                    // request and the delete methods read them from there.
                    SaveStateValue(m_STATE_LINKDELETETYPE, m_LINKDELETETYPE_Parent);
                    SaveStateValue(m_STATE_LINKDELETEKEY, (int)deletedKeys[0]);
          
                  // When the link passes planning conditions on, the user must confirm in
                  // ProjectLinkDeleteConfirm.aspx; otherwise the delete runs immediately.
                  if (link.GetInheritedPlanningConditionCount() > 0)
                  {
                      String msgTitle = "";
                      this.LoadLocalString(ref msgTitle, ParentLinkDeleteConfirmMessageID);
                      r += this.OpenModalWindow(this.PagePath + "/ProjectLinkDeleteConfirm.aspx", 430, 216, msgTitle);
                  }
                  else
                  {
                          r += DeleteParentProjLink();
                  }
                    }
                }
            }
            return r;
        }

        public Result OnChildAdd()
        {
            Result r = Result.Success;

            // Same priming as OnParentAdd, but it opens the child editor page, so the save is
            // later called for the child side.
            IParentChildRelationship link = (IParentChildRelationship)CompList.GetByID(m_Relationship);
            link.Clear();
            this.SaveStateValue("IsAddNotUpdate", true);

            r = OpenModalWindow(PagePath + "/ProjApplViewerRelationShipEditorChild.aspx", 575, 366, "Child Relationship");
            return r;
        }

        public Result OnChildUpdate(params object[] obj)
        {
            Result r = Result.Success;
            // obj[0] must be the boxed int key of the child relationship to edit. The loaded
            // values fill the shared component the child editor shows.
            IParentChildRelationship link = (IParentChildRelationship)CompList.GetByID(m_Relationship);
            link.Clear();
            link.ParentChildRelationshipKey = (int)obj[0];
            link.Load();
            this.SaveStateValue("IsAddNotUpdate", false);

            r = OpenModalWindow(PagePath + "/ProjApplViewerRelationShipEditorChild.aspx", 575, 366, "Child Relationship");
            return r;
        }

        /// <summary>
        /// Follows OnParentDelete for the grChildren grid, and also records in state whether the
        /// confirmation window was opened.
        /// </summary>
        public Result OnChildDelete()
        {
            Result r = Result.Success;
            IParentChildRelationship link = (IParentChildRelationship)this.NewComponent("Welririx.CDR.Project.ParentChildRelationship");
            IProjectApplication app = (IProjectApplication)CompList.GetByID(m_APPL);

            object o = this.GetControlValueContaining("grChildren");
            if (o is GridState)
            {
                ArrayList deletedKeys = ((GridState)o).DeletedKeys;
                if (deletedKeys.Count == 1)
                {
                    string key = deletedKeys[0].ToString();
                    link.ParentChildRelationshipKey = (int)System.ComponentModel.TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(key);
        
                    if (r.IsSuccess && link.ParentChildRelationshipKey > 1)
                    {
                        SaveStateValue(m_STATE_LINKDELETETYPE, m_LINKDELETETYPE_Child);
                        SaveStateValue(m_STATE_LINKDELETEKEY, (int)deletedKeys[0]);
                    if (link.GetInheritedPlanningConditionCount() > 0)
                    {
                      String msgTitle = "";
                      this.LoadLocalString(ref msgTitle, ChildLinkDeleteConfirmMessageID);
                      // The close-view flag is stored as true when confirmation is needed and as
                      // false on a direct delete, so later code reading it sees which path was
                      // taken.
                      SaveStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG, true);
                      r += this.OpenModalWindow(this.PagePath + "/ProjectLinkDeleteConfirm.aspx", 430, 216, msgTitle);
                    }
                    else
                    {
                      SaveStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG, false);
                      r += DeleteChildProjLink();
                    }
               }
            }
        }
            return r;
        }

        /// <summary>
        /// Adds or Edits building attached to Project Application. 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public Result UpdateBuilding(params object[] obj)
        {
            // Reloads the project application and refreshes the buildings and planning condition
            // grids. It is called after DeleteProjBldgLink, and its name is passed to
            // CloseModalView by OnBuildingAppSave; obj is not read.
            Result result = Result.Success;

            // Load Project Application
            IProjectApplication projApp = (IProjectApplication)this.CompList.GetByID(m_APPL);
            if (projApp != null)
            {
                // Results are combined with +=, so a failed reload is returned while the grids are
                // still refreshed.
                result += projApp.LoadByKey();
            }

            //refresh grid on view
            GridState grid = (GridState)this.GetControlValueContaining("grBuildings");
            // A grid that is not present on the view comes back null and is skipped.
            if (grid != null)
            {
                grid.Refresh(true);
            }
            //refresh planning condition grid
            grid = (GridState)this.GetControlValueContaining("gPlanConds");
            if (grid != null)
            {
                grid.Refresh(true);
            }

            return result;

        }

        //saves the building information and closes the Building editor.
        public Result OnBuildingAppSave()
        {
            // Saves the building link edited in the modal. It validates the page, resolves the
            // typed building number to a key, checks for an existing identical link on add, then
            // adds or updates and advances the project's state.
            Result result = Result.Success;
            IProjectBuildingApplication newProjBldgApp = (IProjectBuildingApplication)CompList.GetByID(m_BuildingApp);
            IProjectApplication projApp = (IProjectApplication)this.CompList.GetByID(m_APPL);
            // IsAddNotUpdate must already be in state; the unboxing cast throws if it is absent.
            bool isAddNotUpdate = (bool)this.GetStateValue("IsAddNotUpdate");
            // When page validation fails nothing is saved and Success is returned, so the editor
            // stays open.
            if (this.ValidatePageControls())
            {

                Welririx.CDR.Building.IBuildingApplication appBldg = (Welririx.CDR.Building.IBuildingApplication)this.NewComponent("Welririx.CDR.Building.BuildingApplication", this.Context.CurrentUser);

                if (appBldg != null)
                {
                    appBldg.ApplicationNumber = (string)this.GetControlValue("ebAppNo");
                    // The building number typed in ebAppNo is turned into a key. On a failed
                    // lookup, the link keeps whatever building key it already had.
                    result = appBldg.LoadByID();

                    if (result.IsSuccess)
                    {
                        newProjBldgApp.BuildingApplication.BuildingApplicationKey = appBldg.BuildingApplicationKey;
                    }
                }

                if (newProjBldgApp != null && projApp != null)
                {
                    // The link is always tied to the application loaded on this viewer, whatever
                    // project key the editor held.
                    newProjBldgApp.ProjectApplication.ProjectApplicationKey = projApp.ProjectApplicationKey;
                    if (isAddNotUpdate)
                    {
                        // On add, a copy of the link is loaded by ID to look for an existing
                        // identical row before anything is written.
                        IProjectBuildingApplication p = (IProjectBuildingApplication)this.NewComponent("Welririx.CDR.Project.ProjectBuildingApplication", this.Context.CurrentUser);
                        if (p != null)
                        {
                            p.CopyFrom(newProjBldgApp);
                            result = p.LoadByID();
                            // Both tests must hold, so a lookup reporting no data counts as no
                            // duplicate and the add goes ahead. A found row shows a message and
                            // returns without saving or closing.
                            if (result.IsSuccess && !result.IsNoDataFound)
                            {
                                this.OpenMessageBox("Found Existing Building Application");
                                return result;
                            }
                        }
                    }
                    if (isAddNotUpdate)
                    {
                        result = newProjBldgApp.AddProjectBuilding();
                    }
                    else
                    {
                        result = newProjBldgApp.UpdateProjectBuilding();
                    }

                    // Only after a successful add or update does the project move to its next
                    // state and the modal close, passing the name UpdateBuilding.
                    if (result.IsSuccess)
                    {
                        result = projApp.ProcessNextState();
                        this.CloseModalView("UpdateBuilding");
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Same pattern as OnChildDelete, applied to the grBuilding grid,
        /// ProjectBuildingApplicationKey and DeleteProjBldgLink.
        /// </summary>
        public Result OnBuildingDelete()
        {
            Result r = Result.Success;
            IProjectBuildingApplication link = (IProjectBuildingApplication)this.NewComponent("Welririx.CDR.Project.ProjectBuildingApplication");
            IProjectApplication app = (IProjectApplication)CompList.GetByID(m_APPL);

            object o = this.GetControlValueContaining("grBuilding");
            if (o is GridState)
            {
                ArrayList deletedKeys = ((GridState)o).DeletedKeys;
                if (deletedKeys.Count == 1)
                {
                    string key = deletedKeys[0].ToString();
                    // A non-numeric key makes the converter throw; keys of 0 or 1 fail the next
                    // test and are ignored.
                    link.ProjectBuildingApplicationKey = (int)System.ComponentModel.TypeDescriptor.GetConverter(typeof(int)).ConvertFromString(key);

                    if (r.IsSuccess && link.ProjectBuildingApplicationKey > 1)
                    {
                        SaveStateValue(m_STATE_LINKDELETETYPE, m_LINKDELETETYPE_Building);
                        SaveStateValue(m_STATE_LINKDELETEKEY, (int)deletedKeys[0]);
                    if (link.GetInheritedPlanningConditionCount() > 0)
                    {
                        String msgTitle = "";
                        this.LoadLocalString(ref msgTitle, ProjBldgLinkDeleteConfirmMessageID);
                        SaveStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG, true);
                        r += this.OpenModalWindow(this.PagePath + "/ProjectLinkDeleteConfirm.aspx", 430, 216, msgTitle);
                    }
                    else
                  {
                      SaveStateValue(m_STATE_LINKDELETECLOSEVIEWFLAG, false);
                        r += DeleteProjBldgLink();
                    }
                }
            }
        }
            return r;
        }

        /// <summary>
        /// Deletes the relationship whose key OnParentDelete saved in state. Because nothing is
        /// taken from the grid, it can also run in a later request.
        /// </summary>
        public Result DeleteParentProjLink()
        {
            Result result = Result.Success;
            try
            {
                // If no key is stored, the unboxing cast throws and the catch below shows the
                // error.
                int delKey = (int)GetStateValue(m_STATE_LINKDELETEKEY);
                if (delKey > 1)
                {
                IParentChildRelationship link = (IParentChildRelationship)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Project.ParentChildRelationship", null, this.CurrentUser);
                if (link != null)
                {
                    link.ParentChildRelationshipKey = delKey;

                    result = link.DeleteParentChildRelationship(); 
                }
                // If the component could not be created, result is still Success and the grids are
                // refreshed anyway.
                if (result.IsSuccess)
                {
                    UpdateParentChildren(null);
                }
            }
            }
            catch (Exception ex)
            {
                // Exceptions are shown to the user instead of propagating; the result gathered so
                // far is returned.
                this.OpenErrorBox(ex);
            }
            return result;
        }
        /// <summary>
        /// Refreshes Parent and Child grids on app viewer after deletion and editing. 
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public Result UpdateParentChildren(params object[] obj)
        {
            // Reloads the application so its relationship collections reflect the change, then
            // refreshes the parent, child and planning condition grids. obj is not read, so
            // callers pass null.
            Result result = Result.Success;


            IProjectApplication app = (IProjectApplication)CompList.GetByID(m_APPL);
            if (app != null)
            {
                result += app.LoadByKey();
            }

            //refresh parent grid on view
            GridState grid = (GridState)this.GetControlValueContaining("grParents");
            if (grid != null)
            {
                grid.Refresh(true);
            }
            //refresh child grid on view
            grid = (GridState)this.GetControlValueContaining("grChildren");
            if (grid != null)
            {
                grid.Refresh(true);
            }
            //refresh planning condition grid
            grid = (GridState)this.GetControlValueContaining("gPlanConds");
            if (grid != null)
            {
                grid.Refresh(true);
            }
            return result;

        }
        /// <summary>
        /// Refreshes Planning Apps
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public Result UpdatePlanning(params object[] obj)
        {
            // Reloads the application and refreshes the planning application and planning
            // condition grids; obj is not read.
            Result result = Result.Success;


            IProjectApplication app = (IProjectApplication)CompList.GetByID(m_APPL);
            if (app != null)
            {
                result += app.LoadByKey();
            }

            //refresh planning application grid on view
            GridState grid = (GridState)this.GetControlValueContaining("grPlanApps");
            if (grid != null)
            {
                grid.Refresh(true);
            }
            //refresh planning condition grid
            grid = (GridState)this.GetControlValueContaining("gPlanConds");
            if (grid != null)
            {
                grid.Refresh(true);
            }
            return result;

        }
        /// <summary>
        /// Call the Appropriate Methods to Delete Project-Child Relationship and Refresh Screen. 
        /// </summary>
        /// <returns></returns>
        public Result DeleteChildProjLink()
        {
            // Runs the same DeleteParentChildRelationship call as DeleteParentProjLink. The parent
            // or child side is set only by which grid supplied the key stored in state.
            Result result = Result.Success;
            try
            {
                int delKey = (int)GetStateValue(m_STATE_LINKDELETEKEY);
                if (delKey > 1)
                {
                IParentChildRelationship link = (IParentChildRelationship)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Project.ParentChildRelationship", null, this.CurrentUser);
                if (link != null)
                {
                    link.ParentChildRelationshipKey = delKey;

                    result = link.DeleteParentChildRelationship(); 
                }
                if (result.IsSuccess)
                {
                    UpdateParentChildren(null);
                }
            }
            }
            catch (Exception ex)
            {
                this.OpenErrorBox(ex);
            }
            return result;
        }

        /// <summary>
        /// Call the Appropriate Methods to Delete Project-Building Application Link and Refresh Screen. 
        /// </summary>
        /// <returns></returns>
        public Result DeleteProjBldgLink()
        {
            // Deletes the project-building link whose key is in state, then refreshes through
            // UpdateBuilding on success. Errors are shown in an error box.
            Result result = Result.Success;
            try
            {
                int delKey = (int)this.GetStateValue(m_STATE_LINKDELETEKEY);
                if (delKey > 1)
                {
                IProjectBuildingApplication bldgApp = (IProjectBuildingApplication)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Project.ProjectBuildingApplication", null, this.CurrentUser);
                if (bldgApp != null)
                {
                    bldgApp.ProjectBuildingApplicationKey = delKey;
                    result = bldgApp.DeleteProjectBuilding();
                }
                if (result.IsSuccess)
                {
                    UpdateBuilding(null);
                }
            }
            }
            catch (Exception ex)
            {
                this.OpenErrorBox(ex);
            }
            return result;
        }

        /// <summary>
        /// Checks to see if the current updated info for a ToP link with a certain Parent/Child already exists.
        /// Calls AddRelationship() when prompt is set to Add, UpdateRelationship() if prompt is set to Update.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>

        public Result OnParentChildSave(params object[] obj)
        {
            // obj[0] must be exactly "Parent" or "Child", with matching case. New links are
            // validated first; updates skip validation.
            Result result = Result.Success;
            IParentChildRelationship relation = (IParentChildRelationship)CompList.GetByID(m_Relationship);
            IProjectApplication app = (IProjectApplication)CompList.GetByID(m_APPL);
            bool isAddNotUpdate = (bool)GetStateValue("IsAddNotUpdate");

            // For any other string, an add leaves allowSave empty and shows an empty validation
            // message, while an update saves nothing and closes the editor.
            string parentOrchild = (string)obj[0];
            string allowSave = "";

            if (isAddNotUpdate)
            {
                if (parentOrchild.Equals("Parent"))
                {
                    // For a parent, the number typed in the editor is held on
                    // relation.ParentApplication; for a child, on relation.ChildApplication.
                    allowSave = ValidateNewRelationShip(app, relation.ParentApplication.ApplicationNumber, relation);
                };
                if (parentOrchild.Equals("Child"))
                {
                    allowSave = ValidateNewRelationShip(app, relation.ChildApplication.ApplicationNumber, relation);
                }
            }
            else
            {
                allowSave = "PASSES";
            }

            if (allowSave.Equals("PASSES"))
            {
                if (isAddNotUpdate)
                {
                    result = AddRelationship(app, relation, parentOrchild);
                }
                else
                {
                    result = UpdateRelationship(app, relation, parentOrchild);
                }

                if (result.IsSuccess)
                {
                    // The flag is cleared before closing so a stale value cannot steer the next
                    // editor session. RefreshParentChildGrids is the name passed to
                    // CloseModalView.
                    this.ClearStateValue("IsAddNotUpdate");
                    result = this.CloseModalView("RefreshParentChildGrids");
                }
            }
            else
            {
                //Sets error/informational message.
                SetValidationMessage(GetDecoratedName("ebAppNo"), allowSave);
            }

            return result;
        }

        /// <summary>
        /// Account for adding new relationships of Project-Parent and Project-Child.
        /// </summary>
        public Result AddRelationship(IProjectApplication app, IParentChildRelationship relation, string parentOrchild)
        {
            // The current application fills the opposite side of the new link: adding a parent
            // makes app the child, and adding a child makes app the parent.
            Result result = Result.Success;
            //Add a Parent.
            if (parentOrchild.Equals("Parent"))
            {
                relation.ChildApplication.ProjectApplicationKey = app.ProjectApplicationKey;
                result = relation.AddParentChildRelationship();

                if (result.IsSuccess)
                {
                    // After a successful add the flag turns to update, so a further save in the
                    // same editor updates instead of adding again.
                    this.SaveStateValue("IsAddNotUpdate", false);
                    // The collection is cleared, keyed by this application and reloaded, so later
                    // duplicate checks in ValidateNewRelationShip see the new link.
                    app.ParentRelationships.Clear();
                    app.ParentRelationships.ChildApplication = app.ProjectApplicationKey;
                    app.ParentRelationships.LoadByID();
                }
            }
            //Add a Child.
            if (parentOrchild.Equals("Child"))
            {
                relation.ParentApplication.ProjectApplicationKey = app.ProjectApplicationKey;
                result = relation.AddParentChildRelationship();

                if (result.IsSuccess)
                {
                    this.SaveStateValue("IsAddNotUpdate", false);
                    app.ChildrenRelationships.Clear();
                    app.ChildrenRelationships.ParentApplication = app.ProjectApplicationKey;
                    app.ChildrenRelationships.LoadByID();
                }
            }
            return result;
        }

        /// <summary>
        /// Account for updating existing relationships of Project-Parent, Project-Child.
        /// </summary>
        public Result UpdateRelationship(IProjectApplication app, IParentChildRelationship relation, string parentOrchild)
        {
            // Relies on the relation already holding both sides, loaded in OnParentUpdate or
            // OnChildUpdate. Only the collection on the edited side is reloaded after a successful
            // update.
            Result result = Result.Success;
            if (parentOrchild.Equals("Parent"))
            {
                result = relation.UpdateParentChildRelationship();

                if (result.IsSuccess)
                {
                    app.ParentRelationships.Clear();
                    app.ParentRelationships.ChildApplication = app.ProjectApplicationKey;
                    app.ParentRelationships.LoadByID();
                }
            }
            if (parentOrchild.Equals("Child"))
            {
                result = relation.UpdateParentChildRelationship();

                if (result.IsSuccess)
                {
                    app.ChildrenRelationships.Clear();
                    app.ChildrenRelationships.ParentApplication = app.ProjectApplicationKey;
                    app.ChildrenRelationships.LoadByID();
                }
            }
            return result;
        }

        /// <summary>
        /// Clears the state value and closes the Relationship Editor.
        /// If escape key is pressed instead of closing the relationship, the relationship is closed.
        /// </summary>
        /// <returns></returns>
        public Result OnRelationClose()
        {
            // Clearing the flag on close keeps a cancelled add or update from affecting the next
            // editor session. Closing triggers the same grid refresh as a save.
            Result result = Result.Success;
            this.ClearStateValue("IsAddNotUpdate");

            result = this.CloseModalView("RefreshParentChildGrids");

            return result;
        }

        /// <summary>
        /// Refresh Parent and Child Grids on Applet after an edit or addition.
        /// Also recalculate header to reflect any changes made by a relationship editor.
        /// </summary>
        /// <returns></returns>
        public Result RefreshParentChildGrids()
        {
            // Refreshes both relationship grids, then reloads the planning condition grid. The
            // header text is reset only if that reload succeeded.
            Result result = Result.Success;
            GridState grid = (GridState)this.GetControlValueContaining("grChildren");
            if (grid != null)
            {
                grid.Refresh(true);
            }
            GridState parentGrid = (GridState)this.GetControlValueContaining("grParents");
            if (parentGrid != null)
            {
                parentGrid.Refresh(true);
            }
            //Code to update Planning Condition(s) Grid.
            result += this.ReloadPlanCondGrid("Update");
            if (result.IsSuccess)
            {
                //Update the Header Label whenever an edit occurs.
                result += SetHeaderAreaText();
            }
            return result;
        }

        /// <summary>
        /// Sets Grid Names and Title on Load of View.
        /// </summary>
        /// <returns></returns>
        public Result SetParentChildGridTitles()
        {
            // Builds client script that finds each grid and calls setTitle with text containing
            // the application type's description. The scripts are added as page commands.
            Result result = Result.Success;
            IProjectApplication app = (IProjectApplication)CompList.GetByID(m_APPL);
            if (app != null)
            {
                string msgTitleParent = "This " + app.ApplicationType.Description + " application has the following applications as parents:";
                string msgTitleChild = "This " + app.ApplicationType.Description + " application has the following applications as children:";
               
                string ParentGridName = GetDecoratedName("grParents");
                string ChildGridName = GetDecoratedName("grChildren");
                // If either grid's decorated name cannot be resolved, no titles are set and
                // Success is still returned.
                if (ChildGridName != null && ParentGridName != null)
                {
                    string parentGridScript = ControlUtils.GetFindControlScript("parentGrid", ParentGridName);
                    string childGridScript = ControlUtils.GetFindControlScript("childGrid", ChildGridName);
                    string parentTitle = "parentGrid.setTitle(\"" + msgTitleParent + "\");";
                    string childTitle = "childGrid.setTitle(\"" + msgTitleChild + "\");";

                    this.Page.AddCommand(new CmdRenderScript(parentGridScript + parentTitle));
                    this.Page.AddCommand(new CmdRenderScript(childGridScript + childTitle));
                }
            }
            return result;
        }


        public Result ProjApplicationsPopupWithoutExpired()
        {
            Result result = Result.Success;

            // The target control ID goes into the session so PopupClosed knows where to write the
            // selection. Unlike ProjApplicationsPopup, no previous source is kept in PrevSource.
            object[] args = new object[] { true, false, false };
            VContext.Session[SessionPopupSource] = VContext.SourceID;
           

            result = CallChildApplet(typeof(ProjApplicationsPopupApplet).FullName, new EventDelegate(this.PopupClosed), args);
            return result;
        }

        public Result ProjApplicationsPopup()
        {
            Result result = Result.Success;

            object[] args = new object[] { true };

            // The previous session value is kept in PrevSource before being overwritten, so
            // PopupClosed can put it back and outer popups keep their own target.
            this.SaveStateValue("PrevSource", VContext.Session[SessionPopupSource]);
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            VContext.Session[SessionPopupSource] = VContext.SourceID;
           

            result = CallChildApplet(typeof(ProjApplicationsPopupApplet).FullName, new EventDelegate(this.PopupClosed), args);
            return result;
        }

        public Result PopupClosed(params object[] info)
        {
            // The target control ID is read, then removed from the session so it is not reused by
            // an unrelated popup.
            string value = (string)VContext.Session[SessionPopupSource];
            VContext.Session.Remove(SessionPopupSource);

            // A non-blank previous source is restored and PrevSource is reset to "", so one close
            // cannot restore it twice.
            if (GetStateValue("PrevSource") != null)
            {
                string src = GetStateValue("PrevSource").ToString();
                if (src.Trim().Length > 0)
                {
                    VContext.Session[SessionPopupSource] = src;
                }
                this.SaveStateValue("PrevSource", "");
            }

            // The selected key is written into the target control only when a grid came back.
            // Otherwise Success is returned and no control changes.
            if (info != null &&
      info.Length > 0 &&
      info[0] is GridState)
            {
                GridState g = info[0] as GridState;
                if (g != null)
                {
                    return this.SetControlValue(value, Converter.CastToString(g.SelectedKey));
                }
            }
            return Result.Success;
         }

        public Result BuildingPopupClosed(params object[] info)
        {
            // The session key is read and removed only when a grid came back, so a close without a
            // grid leaves it in place.
            if (info != null &&
      info.Length > 0 &&
      info[0] is GridState)
            {
                string value = (string)VContext.Session[SessionPopupSource];
                VContext.Session.Remove(SessionPopupSource);

                GridState g = info[0] as GridState;
                if (g != null && g.SelectedRows.Count > 0)
                {
                    // Every cell of every selected row is checked by its Bind path. If several
                    // rows are selected, each one writes in turn and the last row's values remain.
                    foreach (GridState.GridRow row in g.SelectedRows)
                    {
                        foreach (GridState.GridCell c in row.Cells)
                        {
                            if (c.Column.ID != null)
                            {
                                if (c.Column.Bind.CompareTo("BuildingApplication.ApplicationNumber") == 0)
                                {
                                    // The building application number goes into the control whose
                                    // ID the session held.
                                    this.SetControlValue(value, c.Value.ToString());
                                }
                                else if (c.Column.Bind.CompareTo("BuildingApplication.BuildingApplicationKey") == 0)
                                {
                                    // int.Parse throws on a non-numeric value. Only keys above 1
                                    // are copied onto the shared building link used by
                                    // OnBuildingAppSave.
                                    int key = int.Parse(c.Value.ToString());
                                    if (key > 1)
                                    {
                                        IProjectBuildingApplication projApp = (IProjectBuildingApplication)this.CompList.GetByID(m_BuildingApp);
                                        if (projApp != null)
                                        {
                                            projApp.BuildingApplication.BuildingApplicationKey = key;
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

        public Result RefreshAssocPropGrid()
        {
            // Returns NoDataFound when the grAssocProp grid is not on the view, and Success after
            // refreshing it.
            Result r = Result.NoDataFound;
            Object obj = this.GetControlValueContaining("grAssocProp");
            if (obj is GridState)
            {
                ((GridState)obj).Refresh(true);
                r = Result.Success;
            }
            return r;
        }

        public Result OnFillAssociatedProperties()
        {
            Result result = Result.Success;
            // The two flags are set on the shared application component before the fill and stay
            // set on it afterwards.
            IProjectApplication itemToDelete = (IProjectApplication)CompList.GetByID(m_APPL);
            if (itemToDelete != null)
            {
                itemToDelete.AssociatedProperties.AutoLoad = false;
                itemToDelete.ProcessCollectionsRecursively = true;
                if (result.IsSuccess)
                {
                    result = itemToDelete.FillAssociatedProperties();
                }
            }
            // The grid is refreshed only after a successful fill; RefreshAssocPropGrid's own
            // result is not used.
            if (result.IsSuccess)
            {
                RefreshAssocPropGrid();
            }
            else
            {
                // Two failure descriptions are matched by exact text, shown to the user and turned
                // into Success. Any other failure, or a change in the wording of those messages,
                // returns the failure unchanged.
                if (result.Description.Equals("No primary sites found. Unable to load associated properties.") || result.Description.Equals("More than one primary site found. Unable to load associated properties."))
                {
                    this.OpenMessageBox(result.Description);
                   result = Result.Success;
                }
            }
            return result;
        }
        }
    }
