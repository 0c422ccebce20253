/*
 * Approves a batch of project application conditions in a modal dialog. The two-argument InitView
 * loads the project and each selected condition into CompList, the component list every handler
 * reads, and opens the approval page. OnConditionSave then copies the values held by the single
 * values condition onto every condition inside one transaction and advances the project's state.
 * When any condition type requires a supervisor, OnConditionSave instead starts a second instance
 * of this applet, whose three-argument InitView opens the supervisor page. In that instance
 * OnConditionSuperSave checks the supervisor's credentials before doing the same update, using the
 * supervisor approval component registered by SetDefaultValues.
 */
using System;
using System.Collections;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;
using Welririx.Core.AccessControl;
using Welririx.Core;

namespace Welririx.CDR.Project
{
    /// <summary>
    /// A child applet that approves several conditions of a Project Application at once,
    /// asking for a supervisor approval when a condition type requires it.
    /// </summary>
    public class ProjConditionMultiApprovalApplet : ChildVisualApplet
    {
        //////////////////////////////////////////////////////////////
        // a few members for easy code reading
        //////////////////////////////////////////////////////////////
        private const String m_Conditions = "Conditions";
        /// <summary>
        /// IDs under which components are registered in and fetched from CompList; m_Condition is
        /// the single condition whose approval code and comments are copied onto every condition in
        /// the m_Conditions collection.
        /// </summary>
        private const String m_Condition = "Condition";
        private const String m_APPL = "ProjectApplication";
        private const String m_SupervisorApproval = "SupervisorApproval";
        private const String m_PageNav = "PageNav";
        
        /// <summary>
        /// Override the base to point to the page we want to use.
        /// </summary>
        protected override string PageUrl
        {
            get
            {
                // The approve page opened by the two-argument InitView; the other overload opens
                // the supervisor page by its own path.
                return base.PagePath + "/ProjConditionMultiApproval.aspx";
            }
        }
      
        protected string SessionPopupSource
        {
            // Session key scoped to this applet instance, e.g. instance id 42 gives "42_SOURCE".
            // It holds the ID of the control that launched the condition type popup, so
            // ConditionPopupClosed can write the chosen code back to it and CleanUpStateSettings
            // can remove it.
            get { return VContext.InstanceId + "_SOURCE"; }
        }
        
        /// <summary>
        /// Creates the collection that we want to process.
        /// </summary>
        /// <param name="keys">array list containing primary keys of the selected conditions</param>
        /// <returns></returns>
        private Result CreateConditionCollection(ArrayList keys)
        {
            Result lResult = Result.Success;
            // If no collection is registered under m_Conditions, nothing is loaded and Success is
            // returned.
            IConditionCollection lCondColl = (IConditionCollection)CompList.GetByID(m_Conditions);
            if (lCondColl != null)
            {
                ICondition lCond;
                // Each ArrayList item is unboxed to int, so a key of any other type throws
                // InvalidCastException here.
                foreach (int lKey in keys)
                {
                    lCond = (ICondition)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Project.Condition", null, CurrentUser);
                    lCond.ConditionKey = lKey;
                    
                    lResult = lCond.LoadByKey();
                    // Stops at the first condition that fails to load and returns that failed
                    // Result; the failed condition is not added, while those loaded before it stay
                    // in the collection.
                    if (!lResult.IsSuccess)
                        break;

                    lCondColl.Add(lCond);
                }
            }

            return lResult;
        }
    
        /// <summary>
        /// Call this method to open the Supervisor Approval dialog for a collection of Conditions.
        /// </summary>
        /// <param name="oConditions">Conditions collection</param>
        /// <param name="oConditionValues">Condition holding the values to apply</param>
        /// <param name="oProj">Project application of the conditions</param>
        /// <returns>Result of the initialization</returns>
        public Result InitView(IConditionCollection oConditions, ICondition oConditionValues, IProjectApplication oProj)
        {
            // The argument order matches the array that OnConditionSave passes to CallChildApplet
            // when a supervisor is needed.
            Result lResult = Result.Success;
            CompList.Add(m_Conditions, oConditions);
            CompList.Add(m_Condition, oConditionValues);
            CompList.Add(m_APPL, oProj);

            // Opens the supervisor page as a 400 by 166 modal window.
            lResult = OpenModalWindow(base.PagePath + "/ProjConditionSupervisor.aspx", 400, 166, "Supervisor Approval");
            
            return lResult;
        }
        
        /// <summary>
        /// Call this method to open the Approve Conditions dialog for the given conditions
        /// of a project application.
        /// </summary>
        /// <param name="keyList">list containing the primary keys of the conditions to be processed</param>
        /// <param name="objProjKey">primary key of the project application</param>
        /// <returns>Result of the initialization</returns>
        public Result InitView(ArrayList keyList, object objProjKey)
		{
            Result lResult = Result.Success;

            try
            {
                // Fresh, empty components: lCond will hold the approval values entered on the
                // page, and lCondColl is filled by CreateConditionCollection below.
                ICondition lCond = (ICondition)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Project.Condition", null, CurrentUser);
                IProjectApplication lProject = (IProjectApplication)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Project.ProjectApplication", null, CurrentUser);
                IConditionCollection lCondColl = (IConditionCollection)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Project.ConditionCollection", null, CurrentUser);

                if (lCondColl != null)
                    CompList.Add(lCondColl, m_Conditions);
                if (lProject != null)
                    CompList.Add(lProject, m_APPL);
                if (lCond != null)
                    CompList.Add(lCond, m_Condition);

                // objProjKey must be a boxed int; the cast below throws otherwise, and the
                // exception is shown through OpenErrorBox.
                SaveStateValue("ApplicationKey", objProjKey);
                lProject.ProjectApplicationKey = (int)objProjKey;
                
                lResult = lProject.LoadByKey();

                //create the condition collection we want to process.
                lResult += CreateConditionCollection(keyList);

                // The dialog opens only when the project load and every condition load succeeded.
                if (lResult.IsSuccess)
                    lResult = OpenModalWindow(this.PageUrl, 600, 436, "Approve Conditions");
            }
			catch (Exception exp)
			{
				// On an exception the Result assigned so far is returned, which is still Success
				// if the failure came before the project load.
				OpenErrorBox(exp);
			}

            return lResult;
		}

        protected override Result InitialLoad()
        {
            Result lResult = Result.Success;

            try
            {
                // Any exception from the base load is shown in an error box instead of
                // propagating, and Success is then returned.
                lResult = base.InitialLoad();
            }
            catch (Exception exp)
            {
                OpenErrorBox(exp);
            }

            return lResult;
        }

        public Result ProjConditionTypePopup()
        {
            Result lResult = Result.Success;

            // The popup receives two values: true at index 0, and at index 1 the project's
            // application type key, or null when no project is registered.
            object[] lValues = new object[2];

            lValues[0] = true;
            IProjectApplication lProject = (IProjectApplication)CompList.GetByID(m_APPL);

            if (lProject != null)
            {
                // Loads the project on demand when it is not yet loaded; the load result is not
                // checked.
                if (!lProject.IsLoaded)
                    lProject.LoadByKey();

                lValues[1] = lProject.ApplicationType.ApplicationTypeKey;
            }
                
            // Remembers which control raised the popup so ConditionPopupClosed can put the
            // selected code into it.
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            lResult = CallChildApplet("Welririx.CDR.Project.ProjConditionTypePopupApplet", new EventDelegate(ConditionPopupClosed), lValues);
            
            return lResult;
        }

        private bool CheckApproval(IConditionCollection oConditions)
        {
            bool bFound = false;

            // Returns true as soon as any condition's type needs a supervisor; an empty collection
            // gives false.
            foreach (ICondition lCond in oConditions)
            {
                if (lCond.ConditionType.IsSupervisorApprovalRequired)
                {
                    bFound = true;
                    break;
                }
            }

            return bFound;
        }
        
        public Result SupervisorDelegate(params object[] vals)
        {
            Result lResult = Result.Success;
            
            // vals[0] false means the supervisor dialog saved and closed itself, so this dialog
            // closes too; true, sent by OnConditionSuperClose, leaves it open. An empty array does
            // nothing.
            if (vals.Length > 0)
            {
                if (!(bool)vals[0])
                    lResult = OnCloseCondition();
            }

            return lResult;
        }
        
        public Result OnConditionSave()
        {
            Result lResult = Result.Success;
            IProjectApplication lProj = (IProjectApplication)CompList.GetByID(m_APPL);
            ICondition lCond = (ICondition)CompList.GetByID(m_Condition);
            
            IConditionCollection lCondColl = (IConditionCollection)CompList.GetByID(m_Conditions);
            
            // Nothing is saved, and Success is returned, when any component is missing or page
            // validation fails.
            if (lProj != null && lCondColl != null && lCond != null && ValidatePageControls())
            {
                try
                {
                    if (CheckApproval(lCondColl))
                    {
                        // The approval component comes from SetDefaultValues; it is cleared so no
                        // earlier supervisor entry carries over into this approval.
                        ISupervisorApproval lApproval = (ISupervisorApproval)CompList.GetByID(m_SupervisorApproval);
                        
                        lApproval.Clear();
                        // Starts a second instance of this applet for supervisor approval, with
                        // SupervisorDelegate handling its close; the update is left to that
                        // instance, so this one returns without touching the conditions.
                        lResult = CallChildApplet("Welririx.CDR.Project.ProjConditionMultiApprovalApplet", new EventDelegate(SupervisorDelegate),
                            new object[] { lCondColl, lCond, lProj });

                        return lResult;
                    }

                    //start the updating
                    lResult = lCondColl.BeginTransaction("MultiApproval");

                    // After the first failed update the remaining conditions are skipped, and the
                    // transaction is then rolled back.
                    foreach(ICondition lCondPassed in lCondColl)
                    {
                        if (lResult.IsSuccess)
                            lResult += UpdateCondition(lCondPassed, lCond, null);
                    }

                    if (lResult.IsSuccess)
                    {
                        // The project moves to its next state only after the commit succeeded.
                        lResult = lCondColl.CommitTransaction("MultiApproval");
                        if (lResult.IsSuccess)
                            lResult = lProj.ProcessNextState();
                    }
                    else
                        lResult += lCondColl.RollBackTransaction("MultiApproval");

                    // On any failure the dialog stays open.
                    if (lResult.IsSuccess)
                        lResult = CloseModalView(true, new object[] { false });

                }
                catch (Exception exp)
                {
                    OpenErrorBox(exp);
                    lResult += lCondColl.RollBackTransaction("MultiApproval");
                }
            }

            return lResult;
        }
  
        /// <summary>
        /// Saves the condition then resets the screen for another entry.
        /// </summary>
        /// <returns></returns>
        public Result OnConditionSaveClose()
        {
            Result lResult = Result.Success;
            // OnConditionSave closes the view itself once the update succeeds, or leaves it open
            // while the supervisor dialog is shown.
            lResult = OnConditionSave();
            return lResult;
        }
        
        /// <summary>
        /// closes the popup screen
        /// </summary>
        /// <returns></returns>
        public Result OnCloseCondition()
        {
            Result lResult = Result.Success;
            // Drops every registered component before closing, so the components of this batch are
            // released.
            CompList.Clear();
            lResult = CloseModalView(true, new object[] { false });
            return lResult;
        }
        
        /// <summary>
        /// Callback event of the popup screen
        /// </summary>
        /// <param name="val"></param>
        /// <returns></returns>
        public Result ConditionPopupClosed(params object[] val)
        {
            if (val != null)
            {
                // Only a GridState in the first position is handled; any other or empty input is
                // ignored and Success is still returned.
                if (val.Length > 0 && val[0] is GridState)
                {
                    GridState lGridState = val[0] as GridState;
                    
                    ICondition lCond = (ICondition)CompList.GetByID(m_Condition);
                    if (lCond != null && lGridState.SelectedRows.Count > 0)
                    {
                        // When several rows are selected, each row's values overwrite the previous
                        // row's, so the last row wins.
                        foreach (GridState.GridRow lRow in lGridState.SelectedRows)
                        {
                            foreach (GridState.GridCell lCell in lRow.Cells)
                            {
                                if (lCell.Column.ID != null)
                                {
                                    if(lCell.Column.Bind.CompareTo("ConditionType.ConditionTypeKey") == 0)
                                    {
                                        // int.Parse throws on a non-numeric cell; a key of 1 or
                                        // less leaves the condition type unchanged, e.g. 7 is
                                        // applied and 1 is not.
                                        int lKey = int.Parse(lCell.Value.ToString());
                                        if (lKey > 1)
                                            lCond.ConditionType.ConditionTypeKey = lKey;
                                    }
                                    else if (lCell.Column.Bind.CompareTo("ConditionType.Code") == 0)
                                        SetControlValue((string)VContext.Session[SessionPopupSource], lCell.Value.ToString());
                                }
                            }
                        }
                    }
                }
            }
            
            return Result.Success;
        }
        
        /// <summary>
        /// Delegate for Supervisor approval screen
        /// </summary>
        public void OnConditionSuperClose()
        {
            // Closing with true tells SupervisorDelegate in the calling instance to keep the
            // approve dialog open.
            CloseModalView(true, new object[] { true });
        }
        
        /// <summary>
        /// Supervisor approval
        /// </summary>
        /// <returns></returns>
        public Result OnConditionSuperSave()
        {
            Result lResult = Result.Success;
            bool bValid = true;
            // SetDefaultValues saves an empty CurrentMode; only "Add" resets the values
            // condition's IsApproved flag.
            string lUpdate = (string)GetStateValue("CurrentMode");

            //make sure that the variables are loaded 
            ISupervisorApproval lApproval = (ISupervisorApproval)CompList.GetByID(m_SupervisorApproval);
            ICondition lCond = (ICondition)CompList.GetByID(m_Condition);
            IProjectApplication lProj = (IProjectApplication)CompList.GetByID(m_APPL);
            
            if (lApproval != null && lCond != null && lProj != null)
            {
                if (lUpdate == "Add")
                    lCond.IsApproved = false;
                    
                // A user name that is empty or a single space counts as blank.
                if (lApproval.Supervisor.UserName.Length > 0 &&
                    lApproval.Supervisor.UserName.CompareTo(" ") != 0)//not a blank string
                {
                    // A failed supervisor load skips the remaining checks and, because lResult is
                    // then not a success, the update as well.
                    lResult = lApproval.Supervisor.Load();
                    if (lResult.IsSuccess)
                    {
                        //try to find a valid employee with this username
                        if (!lApproval.Supervisor.Employee.IsSupervisor)
                        {
                            SetValidationMessage("ebUserName", "This user name does not belong to a supervisor");
                            bValid = false;
                        }
                        else
                        {
                            //try to find out if this user has the rights to approve a condition
                            IAccessUser lAccUser = (IAccessUser)ServerApplication.NewComponent("Welririx.Core.AccessControl.AccessUser",
                                null, CurrentUser);
                            if (lAccUser != null)
                            {
                                String lPW = (String)GetControlValue("ebPassword");
                                bool bMatch = true;

                                lAccUser.UserName = lApproval.Supervisor.UserName;

                                lAccUser.Load();
                                
                                // An expire date equal to DateTime(1,1,1), which is
                                // DateTime.MinValue, means no expiry; otherwise it must be later
                                // than now.
                                DateTime lTimeExp = lAccUser.Employee.ExpireDate;
                                if (lTimeExp.CompareTo(new DateTime(1, 1, 1)) == 0 ||
                                    lAccUser.Employee.ExpireDate.CompareTo(DateTime.Now) > 0)//if this employee did not expire yet
                                {                            
                                    // ComparePassword sets bMatch through the ref argument; a
                                    // mismatch only marks the page invalid and keeps the dialog
                                    // open.
                                    lResult += lAccUser.ComparePassword(lPW, ref bMatch);
                                    if (lResult.IsSuccess && !bMatch)
                                    {
                                        bValid = false;
                                        SetValidationMessage("ebPassword", "Invalid Password");
                                    }
                                }
                                else
                                {
                                    //This Supervisor has expired
                                    SetValidationMessage("ebUserName", "This supervisor has expired");
                                    bValid = false;
                                }
                            }
                        }
                    }
                }
                else
                {
                    SetValidationMessage("ebUserName", "A supervisor user name is required");
                    bValid = false;
                }

                //get the collection and update the conditions
                IConditionCollection lCondColl = (IConditionCollection)CompList.GetByID(m_Conditions);
                // Updates only when every load and comparison succeeded and no validation message
                // was set.
                if (lResult.IsSuccess)
                {
                    if (bValid && lCondColl != null)
                    {
                        //start the updating
                        lResult = lCondColl.BeginTransaction("MultiUpdate");

                        // Unlike OnConditionSave, each condition is updated even after an earlier
                        // one fails; the combined Result decides between commit and rollback.
                        foreach (ICondition lCondPassed in lCondColl)
                            lResult += UpdateCondition(lCondPassed, lCond, lApproval);

                        if (lResult.IsSuccess)
                        {
                            lResult += lCondColl.CommitTransaction("MultiUpdate");

                            if(lResult.IsSuccess)
                                lResult = lProj.ProcessNextState();
                        }
                        else
                            lResult += lCondColl.RollBackTransaction("MultiUpdate");
                    }
                }

                if (lResult.IsSuccess)
                {
                    // With a validation message the dialog stays open so the user can correct the
                    // user name or password.
                    if (bValid)
                        lResult = CloseModalView(true, new object[] { false });
                }
            }

            return lResult;
        }
        
        /// <summary>
        /// Update the condition with the condition passed in.
        /// </summary>
        private Result UpdateCondition(ICondition Condition, ICondition ConditionValues, ISupervisorApproval SupervisorApproval)
        {
            Result lResult = Result.Success;

            // The approval code is copied even when empty; that case is handled by the clearing
            // branch below.
            Condition.ApprovalCode = ConditionValues.ApprovalCode;
            // New comments are appended after two HTML line breaks, e.g. existing "Met" plus new
            // "Checked" becomes "Met<br /><br />Checked"; empty new comments leave the old ones
            // untouched.
            if (ConditionValues.Comments.Length > 0)
            {
                if (Condition.Comments.Length > 0)
                    Condition.Comments = Condition.Comments + "<br /><br />" + ConditionValues.Comments;
                else
                    Condition.Comments = ConditionValues.Comments;
            }

            //Check to see if approved
            if (ConditionValues.ApprovalCode.Code.Length > 0)
            {
                //This was successfully approved, check if it was a supervisor approval
                if (Condition.ConditionType.IsSupervisorApprovalRequired &&
                    SupervisorApproval != null)
                    Condition.ApprovedBy = SupervisorApproval.Supervisor.Employee;
                else
                    Condition.ApprovedBy = CurrentUser.Employee;

                // Reached with a non-empty approval code. The supervisor is recorded as approver
                // only if the type requires one and an approval was passed; OnConditionSave passes
                // null, so there the current user is recorded.
                Condition.IsApproved = true;
                Condition.ApprovedDateTime = DateTime.Now;
            }
            else
            {
                //This is blank
                Condition.ConditionType.LoadByKey();

                // An empty approval code clears the approval: the date becomes DateTime.MinValue
                // and the approver's employee ID is emptied.
                Condition.ApprovedDateTime = DateTime.MinValue;
                Condition.ApprovedBy.EmployeeID = "";
                Condition.IsApproved = false;
            }

            // Each condition is written on its own; whether the writes are kept together is
            // decided by the caller's transaction.
            lResult += Condition.Update();

            return lResult;
        }
        
        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

            // Removes every state value this applet may have saved, plus the popup source entry in
            // the session.
            ClearStateValue("CurrentMode");
            ClearStateValue("ApplicationKey");
            ClearStateValue("InitialCondKey");
            ClearStateValue("OrigApprCode");
            ClearStateValue("OrigApprBy");
            ClearStateValue("ViewPage");
            ClearStateValue("SelectedKey");

            if (VContext.Session[SessionPopupSource] != null)
                VContext.Session.Remove(SessionPopupSource);
        }
        
        protected override Result SetDefaultValues()
        {
            Result lResult = Result.Success;


            try
            {
                // Defaults saved before the base call: an empty mode and an application key of 1;
                // the two-argument InitView saves the real key under the same name.
                SaveStateValue("CurrentMode", "");
                SaveStateValue("ApplicationKey", 1);

                lResult = base.SetDefaultValues();

                // CompList is cleared after the base call, so the new supervisor approval ends up
                // as its only component.
                if (CompList != null)
                    CompList.Clear();

                ISupervisorApproval lApproval = (ISupervisorApproval)Welririx.Core.ServerApplication.NewComponent("Welririx.CDR.Project.SupervisorApproval",
                    null, CurrentUser);
                    
                if (lApproval != null)
                    CompList.Add(lApproval, m_SupervisorApproval);
            }
            catch (Exception exp)
            {
                OpenErrorBox(exp);
            }
            return lResult;
        }
    }
}
