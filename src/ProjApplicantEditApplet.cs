/*
 * Runs a modal dialog for adding or editing one applicant of a project application. The InitView
 * overloads put an applicant component and the application into CompList under "Applicant" and
 * "ProjectApplication", record in state whether this is an edit, and open the page in a modal
 * window. InitialLoad then sets up the responsible-account-holder check box and adds a contact
 * child applet. OnProjApplicantEditSave validates the page, the child applets and the applicant
 * change, and then either opens a confirmation window or saves through the base class. The
 * confirmation handlers pass the same two components to the base class and then close or cancel
 * the dialog.
 */
namespace Welririx.CDR.Project
{
    using System;
    using System.Text.RegularExpressions;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Data;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Events;
    using Welririx.Core.Data.Database;


    public class ProjApplicantEditApplet : Welririx.CDR.CDRChangeApplicantsAppletBase
    {
        private const string m_PRIMARY = "Primary";
        private const string m_PROJECT = "ProjectApplication";
        private const string m_EDIT = "Edit";

        /// <summary>
        /// State keys read and written by the LastContactKey and CapacityCode properties and
        /// cleared by CleanUpStateSettings.
        /// </summary>
        private const string m_LASTCONTACTKEY = "LastContactKey";
        private const string m_CAPACITY = "Capacity";

        private const string PrimaryApplicantCBCtrlId = "PrimaryApplCheckBox";
        private const string RespAcctHolderCBCtrlId = "cbRespAccountHolder";

        /// <summary>
        /// OnProjApplicantEditSave compares the child-applet validation result with this code. A
        /// result that carries it skips the applicant checks.
        /// </summary>
        private const long m_CHILDAPPLETVALIDATIONFAILED = 1274994;

        #region CheckApplicant methods
        /// <summary>
        /// Confirms through the base class with the account type of the application type, and
        /// closes the dialog on success. It has no try block, so any exception reaches the caller.
        /// </summary>
        public override Result OnCheckApplicantOk()
        {
            Result returnValue = Result.Success;
            ICommonApplication thisApplication = this.CompList.GetById<ICommonApplication>(m_PROJECT);
            ICommonApplicant thisApplicant = this.CompList.GetById<ICommonApplicant>("Applicant");
            returnValue = this.OnCheckApplicantOk(thisApplication, thisApplicant, thisApplication.CommonApplicationType.AccountType);
            if (returnValue.IsSuccess)
            {
                returnValue = this.CloseModalView("ApplicantEditSave", true);
            }

            return returnValue;
        }

        public override Result OnCheckApplicantCancel()
        {
            return this.OnCheckApplicantCancel(this.CompList.GetById<ICommonApplicant>("Applicant"));
        }
        #endregion CheckApplicant methods

        /// <summary>
        /// Records which page the dialog is on. InitView sets it to PageUrl, and the save path sets
        /// "PrimaryCheck" before opening a confirmation window. InitialLoad checks this value.
        /// </summary>
        protected string CurrentPage
        {
            set { this.SaveStateValue("CurrentPage", value); }
            get { return (string)this.GetStateValue("CurrentPage"); }
        }

        protected string CapacityCode
        {
            set { this.SaveStateValue(m_CAPACITY, value); }
            get { return (string)this.GetStateValue(m_CAPACITY); }
        }

        /// <summary>
        /// The getter casts the stored object to int, so a stored int must exist, as
        /// SetDefaultValues provides. Edit casts to bool the same way.
        /// </summary>
        protected int LastContactKey
        {
            set { this.SaveStateValue(m_LASTCONTACTKEY, value); }
            get { return (int)this.GetStateValue(m_LASTCONTACTKEY); }
        }

        #region InitViews

        protected override string PageUrl
        {
            get { return PagePath + "/ProjApplicantEdit.aspx"; }
        }

        protected bool Edit
        {
            set
            {
                SaveStateValue(m_EDIT, value);
            }
            get
            {
                return (bool)GetStateValue(m_EDIT);
            }
        }

        /// <summary>
        /// Clears this applet's four state entries, then runs the base cleanup.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // clean define variables
            this.ClearStateValue(m_EDIT);
            this.ClearStateValue(m_LASTCONTACTKEY);
            this.ClearStateValue(m_CAPACITY);
            this.ClearStateValue("CurrentPage");
            base.CleanUpStateSettings();
        }

        /// <summary>
        /// Defaults: not an edit, contact key 1 and an empty capacity. The two component ids match
        /// the CompList keys used throughout this class.
        /// </summary>
        protected override Result SetDefaultValues()
        {
            this.Edit = false;
            this.LastContactKey = 1;
            this.CapacityCode = "";
            this.ApplicationComponentId = m_PROJECT;
            this.ApplicantComponentId = "Applicant";
            return base.SetDefaultValues();
        }

        /// <summary>
        /// Stores the callback in SetParentValues, then starts an add for the application.
        /// </summary>
        public Result InitView(IProjectApplication projectApplication, EventDelegate SetValues)
        {
            SetParentValues = SetValues;
            return this.InitView(projectApplication);
        }

        /// <summary>
        /// Stores the callback, then starts an edit of the given applicant.
        /// </summary>
        public Result InitView(IApplicant oApplicant, IProjectApplication projectApplication, EventDelegate SetValues)
        {
            SetParentValues = SetValues;

            return this.InitView(oApplicant, projectApplication);
        }

        /// <summary>
        /// Edit path: marks the change as an update and fills a new Applicant component from the
        /// given one with CopyFrom, linked to oProj. CompList holds that new component, not
        /// oApplicant.
        /// </summary>
        public Result InitView(IApplicant oApplicant, IProjectApplication oProj)
        {
            Result result = Result.Success;
            Edit = true;
            ApplicantChangeAction = CDRApplicantChangeAction.Update;
            IApplicant thisApplicant = (IApplicant)this.NewComponent("Welririx.CDR.Project.Applicant");
            thisApplicant.CopyFrom(oApplicant);
            thisApplicant.ProjectApplication = oProj;
            this.CompList.Add("Applicant", thisApplicant);
            this.CompList.Add(m_PROJECT, oProj);

            result = this.InitView();

            return result;
        }

        /// <summary>
        /// Add path: a new applicant with key 0 and type Applicant. SaveApplicant later adds it to
        /// the collection, and MakeKey renumbers all keys.
        /// </summary>
        public Result InitView(IProjectApplication oProj)
        {
            Result result = Result.Success;

            Edit = false;
            IApplicant thisApplicant = (IApplicant)NewComponent("Welririx.CDR.Project.Applicant");
            thisApplicant.ProjectApplication = oProj;
            ApplicantChangeAction = CDRApplicantChangeAction.Add;
            thisApplicant.ApplicantKey = 0;
            thisApplicant.ApplicantType = ProjectApplicantType.Applicant;

            this.CompList.Add("Applicant", thisApplicant);
            this.CompList.Add(m_PROJECT, oProj);

            result = this.InitView();

            return result;
        }

        /// <summary>
        /// Records PageUrl as CurrentPage and opens the page in an 800 by 636 modal window.
        /// </summary>
        public override Result InitView()
        {
            this.CurrentPage = this.PageUrl;
            return this.OpenModalWindow(this.PageUrl, 800, 636, "Project Applicant");
        }

        protected override Result InitialLoad()
        {
            Result result = Result.Success;

            ICommonApplication application = this.CompList.GetById<ICommonApplication>(m_PROJECT);

            // Without the application component, the check box setup is skipped and an Error
            // result is added, but loading continues.
            if (application != null)
            {
                result = SetRespAccountHolderCheckBoxProperties(application.CommonApplicationType, RespAcctHolderCBCtrlId);
            }
            else
            {
                result += new Result(this, CDRChangeApplicantsAppletBase.ResultCodesApplet.NULLComponent, ResultSeverity.Error, "ProjectApplication component is null in InitialLoad()");
            }

            // The contact child applet is added only when CurrentPage is neither "PrimaryCheck"
            // nor "AccountCheck". After the save path sets "PrimaryCheck", the child is left out.
            if (this.CurrentPage != "PrimaryCheck"
                && this.CurrentPage != "AccountCheck"
            )
            {
                // load primary applicant details
                IApplicant thisApplicant = (IApplicant)this.CompList.GetByID("Applicant");
                if (thisApplicant != null)
                {
                    string sURL = "Welririx.Resources.ContactControlApplet";
                    string sMember = "Applicant.Contact.ContactKey";

                    // Puts the contact applet in the uccApplicantSwap container, bound to
                    // Applicant.Contact.ContactKey, with the arguments true and false.
                    result = AddChildAppletEx(null, sURL, "uccApplicantSwap", sMember, new object[] { true, false });
                }
            }

            result += base.InitialLoad();

            // Adds a command that removes the "---" entry from the applicant type drop-down.
            result += Page.AddCommand(
                new CmdRemoveDropDownSelection(
                    GetDecoratedName("ddbApplicantType"),
                    "---")
            );

            return result;
        }


        /// <summary>
        /// Renumbers the collection from 2 upward in iteration order. Key starts at 1 and is
        /// incremented before each assignment, so three applicants get 2, 3 and 4. An empty
        /// collection is left unchanged.
        /// </summary>
        private void MakeKey(IApplicantCollection applicants)
        {
            int key = 1;

            foreach (IApplicant applicant in applicants)
            {
                ++key;
                applicant.ApplicantKey = key;
            }
        }
        #endregion


        /// <summary>
        /// Exceptions from the base check or from CloseAndCancel become an Error result with code
        /// -1 instead of propagating.
        /// </summary>
        public Result OnPrimaryCheckNoClick()
        {
            Result result = Result.Success;

            try
            {
                result = base.OnPrimaryCheckNoClick(this.CompList.GetById<ICommonApplicant>("Applicant"));
                if (result.IsSuccess)
                {
                    result = CloseAndCancel();
                }
            }
            catch (System.Exception ex)
            {
                result = new Result(-1, ResultSeverity.Error, ex);
            }

            return result;
        }

        /// <summary>
        /// On yes, the base class handles the primary change, and the dialog closes with the same
        /// call as OnCheckApplicantOk. Exceptions become a code -1 Error.
        /// </summary>
        public Result OnPrimaryCheckYesClick()
        {
            Result result = Result.Success;

            try
            {
                ICommonApplication thisApplication = this.CompList.GetById<ICommonApplication>(m_PROJECT);
                ICommonApplicant thisApplicant = this.CompList.GetById<ICommonApplicant>("Applicant");
                result = base.OnPrimaryCheckYesClick(thisApplication, thisApplicant);
                if (result.IsSuccess)
                {
                    result = this.CloseModalView("ApplicantEditSave", true);
                }

            }
            catch (System.Exception ex)
            {
                result = new Result(-1, ResultSeverity.Error, ex);
            }

            return result;
        }

        /// <summary>
        /// RespAccount check Yes Click
        /// </summary>
        /// <returns></returns>
        public Result OnRespAccountCheckYesClick()
        {
            Result result = Result.Success;
            ICommonApplication thisApplication = this.CompList.GetById<ICommonApplication>(m_PROJECT);
            ICommonApplicant thisApplicant = this.CompList.GetById<ICommonApplicant>("Applicant");
            // Uses the account type as OnCheckApplicantOk does, but closes with false instead of
            // true. It has no try block.
            result = base.OnRespAccountCheckYesClick(thisApplication, thisApplicant, thisApplication.CommonApplicationType.AccountType);

            if (result.IsSuccess)
            {
                result = this.CloseModalView("ApplicantEditSave", false);
            }
            return result;
        }

        /// <summary>
        /// Handles the Click event of the BtnRespCompCheckNo control.
        /// </summary>
        /// <returns></returns>
        public Result OnRespAccountCheckNoClick()
        {
            Result result = Result.Success;

            try
            {
                // Cancels the dialog after the base class handles the no answer. Exceptions become
                // a code -1 Error.
                result = base.OnRespAccountCheckNoClick(this.CompList.GetById<ICommonApplicant>("Applicant"));
                if (result.IsSuccess)
                {
                    result = CloseAndCancel();
                }
            }
            catch (System.Exception ex)
            {
                result = new Result(-1, ResultSeverity.Error, ex);
            }

            return result;
        }

        #region WindowEvents


        /// <summary>
        /// Needs the confirmation.
        /// </summary>
        /// <returns></returns>
        private bool NeedConfirmation()
        {
            // True only when the edited applicant is primary and the application's collection
            // holds at least one primary applicant. Paging is switched off on the collection
            // before it is walked. If either component is missing, the result is false.
            bool returnValue = false;

            IApplicant applicant = (IApplicant)this.CompList.GetByID("Applicant");
            IProjectApplication oAppl = (IProjectApplication)this.CompList.GetByID(m_PROJECT);

            if (oAppl != null && applicant != null
                && applicant.IsPrimaryApplicant)
            {
                oAppl.Applicants.DisableAutoPage();

                foreach (IApplicant appl in oAppl.Applicants)
                {
                    if (appl.IsPrimaryApplicant)
                    {
                        returnValue = true;
                        break;
                    }
                }
            }

            return returnValue;
        }


        public Result OnProjApplicantEditSave()
        {
            Result result = Result.Success;
            ICommonApplicant thisApplicant = this.CompList.GetById<ICommonApplicant>("Applicant");
            ICommonApplication thisApplication = this.CompList.GetById<ICommonApplication>(m_PROJECT);
            // Cleared on every save, so a URL left from an earlier attempt cannot open a
            // confirmation window.
            _ChangeApplicantURL = "";

            if (ValidatePageControls())
            {
                result = this.ValidateChildApplets();

                // Any failure or warning from the child applets stops the save with a Warning that
                // carries ValidateChildAppletFailed.
                if (!result.IsSuccess || result.Severity == ResultSeverity.Warning)
                {
                    return new Result((long)ChangeApplicantCodes.ValidateChildAppletFailed, ResultSeverity.Warning, "ValidateChildApplet failed");
                }

                // Applicant rules are checked only once the contact has a key above 1.
                if (result.IsSuccess && thisApplicant.Contact.ContactKey > 1 && result.Code != m_CHILDAPPLETVALIDATIONFAILED)
                {
                    result = CDRUtils.ValidateApplicants(thisApplication, thisApplication.CommonApplicationType, thisApplicant, base.ApplicantChangeAction);
                    if (result.IsSuccess)
                    {
                        string sWindowTitle = string.Empty;
                        // The code returned by ValidateApplicants picks the confirmation page. Any
                        // other code leaves the URL empty, and the save goes ahead.
                        switch (result.Code)
                        {
                            case (long)ChangeApplicantCodes.RequiresConfirmationAccountHolderChange:
                                _ChangeApplicantURL = PagePath + "/ProjPrimaryCheck.aspx";
                                sWindowTitle = GetConfirmApplicantChangeWindowTitle(result.Code);
                                break;
                            case (long)ChangeApplicantCodes.RequiresChangeRespAccountContactConfirmationAction:
                                // The regex replaces the last path segment of PagePath. For
                                // example, "Apps/Project" becomes
                                // "Apps/CDRCommonApplet/RespAccountHolderCheck.aspx".
                                _ChangeApplicantURL = Regex.Replace(PagePath, @"([^/]+)$", "CDRCommonApplet/RespAccountHolderCheck.aspx");
                                sWindowTitle = GetConfirmApplicantChangeWindowTitle(result.Code);
                                break;
                            case (long)ChangeApplicantCodes.RequiresChangeApplicantContactConfirmationAction:
                                _ChangeApplicantURL = Regex.Replace(PagePath, @"([^/]+)$", "CDRCommonApplet/ChangeApplicantCheck.aspx");
                                sWindowTitle = GetConfirmApplicantChangeWindowTitle(result.Code);
                                break;
                        }

                        if (!String.IsNullOrEmpty(_ChangeApplicantURL))
                        {
                            //save the page where the action started for the change contact model to check only the caller window
                            this.CurrentPage = "PrimaryCheck";

                            //open a modal window to ask if the applicant should be primary (yes, no, cancel)
                            result = OpenModalWindow(_ChangeApplicantURL, 600, 236, sWindowTitle);
                            if (result.IsSuccess)
                            {
                                // A successful open becomes a Warning with
                                // ValidateChildAppletFailed. That keeps the check below from
                                // saving, so saving waits for the confirmation handlers.
                                result = new Result((long)ChangeApplicantCodes.ValidateChildAppletFailed, ResultSeverity.Warning, "Displaying Change Applicant confirmation message box for EditApplicants.");
                            }
                        }

                        if (result.IsSuccess && result.Code != (long)ChangeApplicantCodes.ValidateChildAppletFailed)
                        {
                            result = ApplicantEditSave();
                        }
                    }
                }
            }

            return result;
        }

        public Result ApplicantEditSave()
        {
            // Passes the Edit flag from state, which SetDefaultValues or InitView must have set.
            return base.ApplicantEditSave(Edit);
        }


        public Result OnApplicantModalClose()
        {
            Result result = Result.Success;

            result = CloseModalView();

            return result;
        }

        /// <summary>
        /// Handles the changed event of the applicant type dropdown.
        /// </summary>
        /// <returns></returns>
        public Result OnSelectApplicantType()
        {
            Result result = Result.Success;
            bool isLicensed = false;

            // get a reference to the IApplicant
            IApplicant applicant = (IApplicant)this.CompList.GetByID("Applicant");

            // find the the Resources Contact Applet as a child
            VisualDelegate resourcesApplet = this.FindChild("Welririx.Resources.ContactControlApplet");

            if (resourcesApplet != null && applicant != null)
            {
                // IsLicensed is true only for LicensedProfessional and false for every other type,
                // so changing the type away clears it. Nothing is sent when the contact child
                // applet or the applicant is missing.
                if (applicant.ApplicantType == ProjectApplicantType.LicensedProfessional)
                {
                    // set the "IsLicensed" flag according to the "IsLicensed" value on the Applicant edit applet
                    isLicensed = true;
                }

                // send the "IsLicensed" flag to the resources applet so that the Contacts license type dropdown
                // can be configured to behave correctly
                this.SetDelegateProperty(resourcesApplet, "IsLicensed", isLicensed);
            }

            return result;
        }

        /// <summary>
        /// Saves the applicant.
        /// </summary>
        /// <param name="application">The application.</param>
        /// <param name="applicant">The applicant.</param>
        /// <returns></returns>
        private Result SaveApplicant(IProjectApplication application, IApplicant applicant)
        {
            Result result = Result.Success;

            // Only an add puts the applicant into the collection; an edit skips the Add.
            if (!Edit)
            {
                result = application.Applicants.Add(applicant);
            }

            if (result.IsSuccess)
            {
                // Keys are renumbered after either path, and then the dialog closes.
                this.MakeKey(application.Applicants);
                result += this.CloseModalView(true, false);
            }

            return result;
        }

        #endregion WindowEvents

    }
}
