/*
 * Drives a modal popup that gives one chosen parent application to a group of project
 * applications. InitView loads each key into a collection and stores it, along with an empty
 * relationship component, in CompList under named IDs, then opens the page; OnParentChildSave
 * reads both back by those IDs. For each application in the group, ValidateNewRelationShip decides
 * whether to add a new link, append comments to an existing one, or stop with a message. All
 * writes run inside one transaction named UpdateParent, which is committed only when every
 * application passed. The popup helpers keep the calling control's ID in session so PopupClosed
 * can write the picked key back to it.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Xml.Serialization;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Security;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Project
{
    public class ProjGroupParentRelationshipApplet : ChildVisualApplet
    {
        #region Constants

        #region Local Constants

        /// <summary>
        /// Fallback texts, used when LoadLocalString finds no localized string under the matching
        /// key; SelfRelationship and AlreadyChild are format strings filled in with string.Format.
        /// </summary>
        const string NoAppExists = "Application does not exist.";
        const string SelfRelationship = "Cannot set the parent relationship with itself. (Application #{0})";
        const string AlreadyChild = "Cannot set Application #{0} as a parent because it is already associated as a child to Application #{1}.";
        const string AlreadyParent = "Application is already set as the parent.";
        const string Expired = "Expired application";

        const string PAGETITLE = "Parent Relationship";

        /// <summary>
        /// Monikers name the component type NewComponent creates; the plain names are the IDs under
        /// which components are stored in CompList and looked up again on save.
        /// </summary>
        const string COLLECTIONMONIKER = "Welririx.CDR.Project.ProjectApplicationCollection";
        const string PROJECTAPPLICATIONS = "ProjectApplications";

        const string COMPONENTMONIKER = "Welririx.CDR.Project.ParentChildRelationship";
        const string BOUNDCOMPONENT = "ParentChildRelationship";

        const string APPLICATIONMONIKER = "Welririx.CDR.Project.ProjectApplication";

        #endregion
        #region Enums

        /// <summary>
        /// Codes returned through the errorCode parameter of ValidateNewRelationShip; None is 0,
        /// which OnParentChildSave treats as valid, and AlreadyParent is the one failure that leads
        /// to an update instead of stopping.
        /// </summary>
        enum ValidationErrors
        {
            None,
            NoAppExists,
            SelfRelationship,
            AlreadyChild,
            AlreadyParent,
            Expired
        };

        #endregion

        #endregion
        #region Constructors

        public ProjGroupParentRelationshipApplet() : base()
        {
        }

        #endregion
        #region Properties

        protected override string PageUrl
        {
            get { return PagePath + "/ProjGroupParentRelationship.aspx"; }
        }

        /// <summary>
        /// Session key, unique per applet instance, holding the ID of the control that opened the
        /// applications popup until PopupClosed reads and removes it.
        /// </summary>
        protected string SessionPopupSource
        {
            get { return VContext.InstanceId + "_SOURCE"; }
        }

        #endregion
        #region Events

        /// <summary>
        /// Builds the popup state from a list of application keys, each of which must be an int or
        /// the foreach cast throws into the catch. Keys whose load fails or finds no data are left
        /// out, so the collection can be smaller than keys, and myResult holds the last load result
        /// until OpenModalWindow replaces it. If NewComponent returns null for either component,
        /// nothing is stored and no window opens.
        /// </summary>
        public Result InitView(ArrayList keys)
        {
            Result myResult = Result.Success;

            try
            {
                IParentChildRelationship parentRel = (IParentChildRelationship)NewComponent(COMPONENTMONIKER);
                if (parentRel != null)
                {
                    // Create the ProjectApplications collection.
                    IProjectApplicationCollection projAppList = (IProjectApplicationCollection)NewComponent(COLLECTIONMONIKER);
                    if (projAppList != null)
                    {
                        IProjectApplication projApp;

                        // Fill the collection.
                        foreach (int key in keys)
                        {
                            projApp = (IProjectApplication)NewComponent(APPLICATIONMONIKER);
                            if (projApp != null)
                            {
                                projApp.ProjectApplicationKey = key;
                                myResult = projApp.LoadByKey();
                                if (myResult.IsSuccess && !myResult.IsNoDataFound)
                                {
                                    projAppList.Add(projApp);
                                }
                            }
                        }

                        // Both components must be registered before the window opens, since
                        // OnParentChildSave fetches them by these IDs.
                        this.CompList.Add(projAppList, PROJECTAPPLICATIONS);
                        this.CompList.Add(parentRel, BOUNDCOMPONENT);

                        // Open popup.
                        myResult = OpenModalWindow(this.PageUrl, 600, 366, PAGETITLE);
                    }
                }
            }
            catch (Exception e)
            {
                // The exception is shown to the user and not rethrown; the returned result is
                // whatever was last assigned before it.
                OpenErrorBox(e);
            }

            return myResult;
        }

        /// <summary>
        /// Wraps the base load so an exception is shown in an error box instead of escaping; in
        /// that case the returned result stays Success.
        /// </summary>
        protected override Result InitialLoad()
        {
            Result myResult = Result.Success;

            try
            {
                myResult = base.InitialLoad();
            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }

            return myResult;
        }

        public Result ProjApplicationsPopup()
        {
            Result myResult = Result.Success;
            // The source control ID is saved before the child applet opens, because PopupClosed
            // runs later as the callback and needs it to know which control to fill.
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            myResult = CallChildApplet("Welririx.CDR.Project.ProjApplicationsPopupApplet", new EventDelegate(PopupClosed), true);
            return myResult;
        }

        public Result ProjApplicationsPopupWithoutExpired()
        {
            Result myResult = Result.Success;
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            // Opens the same popup with the same callback as ProjApplicationsPopup, but passes two
            // extra false arguments to CallChildApplet.
            myResult = CallChildApplet("Welririx.CDR.Project.ProjApplicationsPopupApplet", new EventDelegate(PopupClosed), true, false, false);
            return myResult;
        }

        /// <summary>
        /// Callback run when the applications popup closes. Only a GridState as the first argument
        /// counts as a selection; anything else, including no arguments at all, returns Success
        /// without touching the control or the session entry.
        /// </summary>
        public Result PopupClosed(params object[] info)
        {
            if (info != null && info.Length > 0 && info[0] is GridState)
            {
                string targetControl = (string)VContext.Session[SessionPopupSource];
                // Removed once read, so the entry does not outlive this selection.
                VContext.Session.Remove(SessionPopupSource);

                GridState gs = info[0] as GridState;
                if (gs != null)
                {
                    // loop through selected rows
                    if (gs.SelectedRows.Count > 0)
                    {
                        GridState.GridRow gr;
                        foreach (GridState.GridRow tempGR in gs.SelectedRows)
                        {
                            gr = (GridState.GridRow)tempGR;
                            foreach (GridState.GridCell gc in gr.Cells)
                            {
                                if (gc.Column.ID != null && (gc.Column.Bind).CompareTo("ProjectApplication.ProjectApplicationKey") == 0)
                                {
                                    int.Parse(gc.Value.ToString());
                                    break;
                                }
                            }
                        }
                    }
                    // Writes gs.SelectedKey as a string into the saved control; the Result of that
                    // write is what the callback returns.
                    return SetControlValue(targetControl, Converter.CastToString(gs.SelectedKey));
                }
            }

            return Result.Success;
        }

        #endregion
        #region Business Methods

        /// <summary>
        /// Checks whether addedNumber may become the parent of app. A failure is reported three
        /// ways at once: a non-zero errorCode, a localized or fallback errorMsg, and a NoDataFound
        /// result. The checks run in a fixed order and stop at the first failure: unknown number,
        /// self link, expired, already a child of app, already its parent. Example: if addedNumber
        /// is already app's parent and is also expired, the code is Expired, so OnParentChildSave
        /// stops instead of appending comments.
        /// </summary>
        public Result ValidateNewRelationShip(IProjectApplication app, string addedNumber, ref string errorMsg, ref int errorCode)
        {
            Result myResult = Result.Success;

            IProjectApplication currAdd = (IProjectApplication)NewComponent(APPLICATIONMONIKER);
            currAdd.ApplicationNumber = addedNumber;
            // Both ref values are reset first, so a caller that reuses the same variables across
            // loop iterations sees 0 and an empty message when all checks pass.
            errorMsg = "";
            errorCode = 0;

            // Loads the candidate parent by its application number; only a NoDataFound result
            // fails here, and any other result falls through to the later checks.
            myResult = currAdd.Load();

            if (myResult.IsNoDataFound)
            {
                // LoadLocalString fills errorMsg from the localized strings; when it finds no
                // entry for the key, the constant text is used instead.
                if (LoadLocalString(ref errorMsg, "NoAppExists").IsNoDataFound)
                {
                    errorMsg = NoAppExists;
                }
                errorCode = (int)ValidationErrors.NoAppExists;
                myResult = Result.NoDataFound;
                return myResult;
            }

            // Plain string equality on application numbers.
            if (app.ApplicationNumber == addedNumber)
            {
                if (LoadLocalString(ref errorMsg, "SelfRelation").IsNoDataFound)
                {
                    errorMsg = SelfRelationship;
                }
                // The {0} placeholder receives app's own number, whether the text came from the
                // localized strings or the constant.
                errorMsg = string.Format(errorMsg, app.ApplicationNumber);
                errorCode = (int)ValidationErrors.SelfRelationship;
                myResult = Result.NoDataFound;
                return myResult;
            }

            // Validate expired application dates
            DateTime curDate = DateTime.Now;
            // An expiry equal to 01/01/0001, the DateTime default, is treated as not set, and such
            // applications skip the expiry check.
            DateTime blankDate = DateTime.Parse("01/01/0001");
            if (currAdd.ExpireDateTime.Date != blankDate.Date)
            {
                // Compared by day only, so an application whose expiry day is today already counts
                // as expired and yields Expired.
                if (curDate.Date >= currAdd.ExpireDateTime.Date)
                {
                    if (LoadLocalString(ref errorMsg, "Expired").IsNoDataFound)
                    {
                        errorMsg = Expired;
                    }
                    errorCode = (int)ValidationErrors.Expired;
                    myResult = Result.NoDataFound;
                    return myResult;
                }
            }

            // Rejects a candidate that already appears among app's children; {0} receives app's
            // number and {1} the candidate's.
            foreach (IParentChildRelationship rel in app.ChildrenRelationships)
            {
                if (rel.ChildApplication.ApplicationNumber == addedNumber)
                {
                    if (LoadLocalString(ref errorMsg, "AlreadyChild").IsNoDataFound)
                    {
                        errorMsg = AlreadyChild;
                    }
                    errorMsg = string.Format(errorMsg, app.ApplicationNumber, addedNumber);
                    errorCode = (int)ValidationErrors.AlreadyChild;
                    myResult = Result.NoDataFound;
                    return myResult;
                }
            }

            // An existing parent link to the same number yields AlreadyParent, which
            // OnParentChildSave handles with UpdateRelationship instead of treating it as an
            // error.
            foreach (IParentChildRelationship rel in app.ParentRelationships)
            {
                if (rel.ParentApplication.ApplicationNumber == addedNumber)
                {
                    if (LoadLocalString(ref errorMsg, "AlreadyParent").IsNoDataFound)
                    {
                        errorMsg = AlreadyParent;
                    }
                    errorCode = (int)ValidationErrors.AlreadyParent;
                    myResult = Result.NoDataFound;
                    return myResult;
                }
            }

            return myResult;
        }

        /// <summary>
        /// Points the shared relation at app as its child and saves it. The caller passes the same
        /// relation object for every application in the group, so its child key is overwritten on
        /// each call. On success, app's parent list is reloaded so it includes the new link.
        /// </summary>
        public Result AddRelationship(IProjectApplication app, IParentChildRelationship relation)
        {
            Result myResult = Result.Success;

            relation.ChildApplication.ProjectApplicationKey = app.ProjectApplicationKey;
            myResult = relation.AddParentChildRelationship();

            if (myResult.IsSuccess)
            {
                // The child key must be set before LoadByID, which loads the list for that key.
                app.ParentRelationships.Clear();
                app.ParentRelationships.ChildApplication = app.ProjectApplicationKey;
                app.ParentRelationships.LoadByID();
            }

            return myResult;
        }

        /// <summary>
        /// Appends the new comments to an existing parent link instead of creating a second one.
        /// With empty comments nothing is loaded or saved and Success is returned; the same happens
        /// if the existing link cannot be loaded.
        /// </summary>
        public Result UpdateRelationship(IProjectApplication app, IParentChildRelationship relation)
        {
            Result myResult = Result.Success;

            if (relation.Comments.Length > 0)
            {
                IParentChildRelationship currRel = (IParentChildRelationship)NewComponent(COMPONENTMONIKER);
                if (currRel != null)
                {
                    currRel.ParentApplication = relation.ParentApplication;
                    currRel.ChildApplication = app;

                    Result localResult = currRel.Load();
                    if (localResult.IsSuccess && !localResult.IsNoDataFound)
                    {
                        // Old and new comments are joined with two HTML line breaks, so each save
                        // with comments adds to the end of the text.
                        currRel.Comments = currRel.Comments + "<BR><BR>" + relation.Comments;
                        myResult = currRel.Update();
                        if (myResult.IsSuccess)
                        {
                            app.ParentRelationships.Clear();
                            app.ParentRelationships.ChildApplication = app.ProjectApplicationKey;
                            app.ParentRelationships.LoadByID();
                        }
                    }
                }
                else
                {
                    // Code 100 with critical severity is returned only when NewComponent gives
                    // null.
                    myResult = new Result(100, ResultSeverity.SeverityCritical, "UpdateRelationship: Unable to allocate a ParentChildRelationship object.");
                }
            }

            return myResult;
        }

        #endregion
        #region UI Events

        /// <summary>
        /// Saves the parent link for every application in the group as one unit; if
        /// ValidatePageControls fails, nothing runs and Success is returned. Example: with three
        /// applications where the second is the parent itself, the first gets its link, the loop
        /// stops at SelfRelationship, the message goes to ebAppNo, and the whole transaction is
        /// rolled back, undoing the first add.
        /// </summary>
        public Result OnParentChildSave()
        {
            Result myResult = Result.Success;

            IParentChildRelationship relation = (IParentChildRelationship)this.CompList.GetByID(BOUNDCOMPONENT);
            IProjectApplicationCollection appList = (IProjectApplicationCollection)this.CompList.GetByID(PROJECTAPPLICATIONS);

            if (ValidatePageControls())
            {
                #region Variables

                string errorMessage = "";
                int errorCode = 0;

                #endregion

                // Loop all child applications
                appList.BeginTransaction("UpdateParent");

                // Every change in this loop belongs to the UpdateParent transaction begun above,
                // which is committed or rolled back under the same name below.
                foreach (IProjectApplication app in appList)
                {
                    myResult = ValidateNewRelationShip(app, relation.ParentApplication.ApplicationNumber, ref errorMessage, ref errorCode);
                    // Both the result and the code are checked, because every validation failure
                    // also sets a non-zero errorCode.
                    if (myResult.IsSuccess && errorCode == 0)
                    {
                        myResult = AddRelationship(app, relation);
                        if (!myResult.IsSuccess)
                        {
                            break;
                        }
                    }
                    else if (errorCode == (int)ValidationErrors.AlreadyParent)
                    {
                        myResult = UpdateRelationship(app, relation);
                    }
                    else
                    {
                        if (errorMessage.Length > 0)
                        {
                            SetValidationMessage("ebAppNo", errorMessage);
                        }
                       break;
                    }
                }

                if (myResult.IsSuccess)
                {
                    // errorCode holds the code from the last validated application, so a commit
                    // happens only when the loop ended without a blocking error.
                    if (errorCode == 0 || errorCode == (int)ValidationErrors.AlreadyParent)
                    {
                        #region Program logic to handle susccessfull save of multiple records

                        // all successfull.  Commit trans.
                        myResult = appList.CommitTransaction("UpdateParent");
                        // If the commit fails, its result is returned as is and the window stays
                        // open.
                        if (!myResult.IsSuccess)
                        {
                            return myResult;
                        }

                        // The window closes only after a successful commit.
                        myResult = this.CloseModalView(true);
                        return myResult;

                        #endregion
                    }
                }

                // There was a problem saving, roll back the transaction
                myResult += appList.RollBackTransaction("UpdateParent");
            }

            return myResult;
        }

        /// <summary>
        /// Closes the popup without saving; changes are written only by OnParentChildSave.
        /// </summary>
        public Result OnRelationClose()
        {
            Result myResult = Result.Success;

            myResult = this.CloseModalView(true);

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
