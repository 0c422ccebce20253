/*
 * Partial viewer applet that carries out rule actions raised from a project application viewer
 * page. Most methods first look up the current IProjectApplication in CompList under m_APPL. When
 * it is absent they do nothing further and return Success; OnManageAccount returns an error
 * instead. When it is present they either open a child applet by moniker, passing the application
 * or one of its keys, or adjust page controls. Page changes such as disabling the map drawer
 * button are queued through Page.AddCommand rather than set on controls directly.
 * InitialLoadCheckConstraints reads process-state constraints to mark header fields required or
 * hidden.
 */
#region

using System;
using System.Collections;
using System.Data;

using Welririx.AssetManagement;
using Welririx.CDR;
using Welririx.Common;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Exceptions;
using Welririx.Property;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

#endregion

namespace Welririx.CDR.Project
{
    /// <summary>
    /// This class handles a project application performing rule actions
    /// and displaying the information to the user on the aspx page (ProjApplicationViewerApplet.aspx).
    /// </summary>
    public partial class ProjApplicationViewerApplet : ApplicationViewerBaseApplet
    {
        #region CONSTRUCTORS

        public ProjApplicationViewerApplet() {}

        #endregion

        #region ENUMS

        /// <summary>
        /// Codes carried as the long code of an error Result built by this applet.
        /// </summary>
        public enum CustomResultCodes : int
        {
            GridStateIsNull = 0,
            /// <summary>
            /// Used by OnManageAccount as the code of the Error Result it returns when no
            /// application is found in CompList.
            /// </summary>
            ComponentFromCompListIsNull = 1,
        }

        protected enum ViewDisabledStates : int
        {
            Initial = 0,
            Cleared = 1,
            Disabled = 2,
            Enabled = 3,
        }

        #endregion

        #region FIELDS

        //Handles URLs for the tab controls
        private string m_BuildingApp = "ProjectBuildingApplication";
        private string m_ProjectApp = "ProjectApplication";
        private string m_ProjPlanApp = "PlanningProjectApplication";
        private string m_PageURL = "";
        private string m_PropertyTabURL = "";
        private string m_KeyFromPopup = "KeyFromPopup";
        #endregion

        #region PUBLIC RULE METHODS

        
        // [ SCR#8778 - Copy Project Rule Info ]
        public Result OnOutsourceCheckOut()
        {
            // Each of the three copy handlers returns Success without opening anything when
            // CompList holds no application; otherwise the child applet's own Result is returned.
            Result result = Result.Success;
            IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);
            if (application != null)
            {
               // Opens the outsource check-out copy applet with the whole application object as
               // its argument and a null delegate, so no callback of this viewer is attached.
               result = CallChildApplet("Welririx.CDR.Project.ProjPlanCopyOutsourceCheckOutApplet", null,
                                        application);
            }
            return result;
        }
        // SCR#8778 - Copy Project Rule Info ] 


        // [ SCR#8778 - Copy Project Rule Info ]
        public Result OnCopyInfo()
        {
            Result result = Result.Success;
            IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);
            if (application != null)
            {
                // Same pattern as OnOutsourceCheckOut, opening the copy edit applet.
                result = CallChildApplet("Welririx.CDR.Project.ProjPlanCopyEditApplet", null, application);
            }
            return result;
        }
        // SCR#8778 - Copy Project Rule Info ] 
        
        // [ SCR#8778 - Copy Project Rule Info ]
        public Result OnCopyStatus()
        {
            Result result = Result.Success;
            IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);
            if (application != null)
            {
                // Same pattern again, opening the copy status applet.
                result = CallChildApplet("Welririx.CDR.Project.ProjPlanCopyStatusApplet", null, application);
            }
            return result;
        }
        // SCR#8778 - Copy Project Rule Info ] 

        private Result InitialLoadCheckConstraints(string loadingPage)
        {
            Result result = Result.Success;
            IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);

            // Address, Parcel, Property, Asset constraints
            if (application != null && application.ProcessState.ProcessStateKey > (int)CDRConstraintDefaultStates.Initial
                && loadingPage == "ProjApplicationViewerHeader")
            {                
                // Constraints apply only once the application's process state key is above Initial
                // and only when the caller passes ProjApplicationViewerHeader; any other page name
                // leaves every control untouched. FirstRow governs the location fields.
                CDRConstraintsEnum ConstraintValue = GetConstraint(application.ProcessState.ProcessStateKey, CDRConstraintControlEnum.FirstRow);

                if (ConstraintValue != CDRConstraintsEnum.Off)
                {
                    // Required marks the address, parcel, property and asset boxes as mandatory;
                    // ebLocation is not among them, although the Hidden branch hides it too.
                    if (ConstraintValue == CDRConstraintsEnum.Required)
                    {
                        // Each control is looked up by its decorated name and skipped when not
                        // found, so a page lacking one of these boxes does not fail.
                        EditBox editAddress = (EditBox) FindControl(GetDecoratedName("ebAddress"));
                        if (editAddress != null) editAddress.Required = true;
                        EditBox editParcel = (EditBox) FindControl(GetDecoratedName("ebParcel"));
                        if (editParcel != null) editParcel.Required = true;
                        EditBox editProperty = (EditBox) FindControl(GetDecoratedName("ebProperty"));
                        if (editProperty != null) editProperty.Required = true;
                        EditBox editAsset = (EditBox) FindControl(GetDecoratedName("ebAsset"));
                        if (editAsset != null) editAsset.Required = true;
                    }
                    else if (ConstraintValue == CDRConstraintsEnum.Hidden)
                    {
                        EditBox editAddress = (EditBox) FindControl(GetDecoratedName("ebAddress"));
                        if (editAddress != null) editAddress.Visible = false;

                        EditBox editParcel = (EditBox) FindControl(GetDecoratedName("ebParcel"));
                        if (editParcel != null) editParcel.Visible = false;

                        EditBox editProperty = (EditBox) FindControl(GetDecoratedName("ebProperty"));
                        if (editProperty != null) editProperty.Visible = false;

                        EditBox editLocation = (EditBox) FindControl(GetDecoratedName("ebLocation"));
                        if (editLocation != null) editLocation.Visible = false;

                        EditBox editAsset = (EditBox) FindControl(GetDecoratedName("ebAsset"));
                        if (editAsset != null) editAsset.Visible = false;
                    }
                }

                // Primary applicant constraints
                ConstraintValue = GetConstraint(application.ProcessState.ProcessStateKey,
                                                            CDRConstraintControlEnum.ThirdRow);
                // ThirdRow governs the primary applicant: Required marks only ebPrimaryAppl, while
                // Hidden also hides the last-name box.
                if (ConstraintValue != CDRConstraintsEnum.Off)
                {
                    if (ConstraintValue == CDRConstraintsEnum.Required)
                    {
                        EditBox editPrimaryAppl = (EditBox) FindControl(GetDecoratedName("ebPrimaryAppl"));
                        if (editPrimaryAppl != null) editPrimaryAppl.Required = true;
                    }
                    else if (ConstraintValue == CDRConstraintsEnum.Hidden)
                    {
                        EditBox editPrimaryAppl = (EditBox) FindControl(GetDecoratedName("ebPrimaryAppl"));
                        if (editPrimaryAppl != null) editPrimaryAppl.Visible = false;

                        EditBox editPrimaryApplLastName = (EditBox) FindControl(GetDecoratedName("ebPrimaryApplLastName"));
                        if (editPrimaryApplLastName != null) editPrimaryApplLastName.Visible = false;
                    }
                }
            }


            // The result is always Success; this method only changes control properties.
            return result;
        }




        #region Asset

        /// <summary>
        /// Gets the asset for a project and calls the asset info viewer
        /// </summary>
        /// <returns></returns>
        public Result OnAssetInfoViewer()
        {
            Result result = Result.Success;
            IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);

            int assetKey;

            if (application != null)
            {
                // Loads the application by key when needed, so Asset and the linear foot values
                // are populated before they are read.
                if(!application.IsLoaded)
                    application.LoadByKey();

                assetKey = application.Asset.AssetKey;

                // Asset keys of 1 or less open no viewer; for example, key 1 returns Success with
                // nothing shown.
                if (assetKey > 1)
                {
                    //If there are no linear feet available simply call the normal asset viewer
                    if (application.LinearFromFeet <= 0 && application.LinearToFeet <= 0)
                    {
                        // When both LinearFromFeet and LinearToFeet are zero or negative, the
                        // plain asset viewer opens. If either is positive, for example from 0 to
                        // 250, the roadway viewer gets the asset key, both foot values and a true
                        // flag.
                        result = CallChildApplet("Welririx.AssetManagement.AssetInfoViewerApplet", null,
                                                 application.Asset.AssetKey);
                    }
                    else
                    {
                        //If there is linear feet on the project use the roadway viewer                         
                        result = CallChildApplet("Welririx.AssetManagement.Roadway.RoadwayInfoViewerApplet", null,
                                                 application.Asset.AssetKey, application.LinearFromFeet,
                                                 application.LinearToFeet, true);
                    }
                }
            }

            return result;
        }

        #endregion

        #region Account

        public Result OnManageAccount()
        {
            Result result = Result.Success;
            IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);

            if (application != null)
            {
                // Account values of 1 or less count as no account: a message box is shown and the
                // result stays Success.
                if (application.Application.Account > 1)
                    result = CallChildApplet("Welririx.Billing.AccountInformationViewerApplet", null,
                                             application.Application.Account);
                else
                    OpenMessageBox("No Account Available", CmdShowMessageBox.MessageBoxType.OK);
            }
            else
                result = new Result((object)this,
                             (long)ProjApplicationViewerApplet.CustomResultCodes.ComponentFromCompListIsNull,
                             ResultSeverity.Error, "Application came from CompList as null.");                            
            // Unlike the other handlers, a missing application yields an Error Result carrying
            // CustomResultCodes.ComponentFromCompListIsNull.
            return result;
        }

        #endregion

        #region Map drawer button

        private Result SetAccessMapDrawerButton()
        {
            Result result = Result.Success;
            // Starts as false, so a missing or unsaved application (key 1 or less) leaves the map
            // drawer button disabled.
            bool enabled = false;

            IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);
            if (application != null && application.ProjectApplicationKey > 1)
            {
                // Both access paths must pass: one under Application Types naming the
                // application's type, and one under Status Codes ending with the application's
                // current status code.
                enabled = CurrentUser.HasAccess(
                                              new string[]
                                                  {
                                                      "CDR", "Project", "Application Types",
                                                      application.ApplicationType.ApplicationType, m_COMPID_Application,
                                                      "View Application", "View Map"
                                                  })
                      &&
                      CurrentUser.HasAccess(
                                     new string[]
                                         {
                                             "CDR", "Project", "Status Codes", m_COMPID_Application, "View Application",
                                             "View Map", "Status",
                                             application.ProjectApplicationStatus.Code
                                         });
            }

            // The command is queued on every call, so the button is enabled as well as disabled
            // according to the current check.
            result += Page.AddCommand(new CmdSetInternalButtonDisabled("btnMapDrawer", !enabled));

            return result;
        }
        #endregion

        #region Sites

        public Result OnSelectAssocSitesFromMapDrawer(ComponentList complist)
        {
            Result result = Result.Success;
            // Walks each dictionary entry of the list and turns its value into a new
            // associated-property record.
            IDictionaryEnumerator enumerator = complist.GetEnumerator();
            if (enumerator != null)
            {
                while (enumerator.MoveNext())
                {
                    object[] vals = new object[1];
                    IComponent comp = enumerator.Value as IComponent;
                    // A fresh record is created for every entry, before the null check on the
                    // component.
                    IAssociatedProperty associatedProp = NewComponent<IAssociatedProperty>();

                    if (comp != null)
                    {
                        // The component's key is copied into the matching sub-object and Type is
                        // set to match; a component of any other type is still passed on with
                        // neither set by this loop.
                        if (comp is IAddress)
                        {
                            associatedProp.Address.AddressKey = ((IAddress)comp).AddressKey;
                            associatedProp.Type = ApplicationSiteOption.Site;
                        }
                        else if (comp is IParcel)
                        {
                            associatedProp.Parcel.ParcelKey = ((IParcel)comp).ParcelKey;
                            associatedProp.Type = ApplicationSiteOption.Parcel;
                        }
                        else if (comp is IPropertyInformation)
                        {
                            associatedProp.Property.PropertyKey = ((IPropertyInformation)comp).PropertyKey;
                            associatedProp.Type = ApplicationSiteOption.Property;
                        }
                        else if (comp is IAsset)
                        {
                            associatedProp.Asset.AssetKey = ((IAsset)comp).AssetKey;
                            associatedProp.Type = ApplicationSiteOption.Asset;
                        }
                        vals[0] = associatedProp;
                        // Each record is handed to OnAssocPopupClosed on its own, wrapped in a
                        // one-element array.
                        OnAssocPopupClosed(vals);
                    }
                    else
                        OpenMessageBox("Unable to get the Component from the CompList.");
                }
            }
            // Entries whose value is not an IComponent show a message and the loop moves on to the
            // next entry; the method itself returns Success.
            return result;
        }

        #endregion

        #region Supervisor Override

        public Result OnSupervisorOverride()
        {
            Result result = Result.Success;
            IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);
            // Requires an application in CompList whose ProjectApplicationKey is above 1.
            if (application != null && application.ProjectApplicationKey > 1)
            {
                IApplicationProcessState state;
                // Asks the application for its next process state. The override applet opens only
                // when such a state exists and the current state is not a completed one.
                result = application.GetNextProcessState(out state);

                if( state != null && !(application.ProcessState.IsCompletedProcessState))
                {
                    // OnApplicationReload is passed as the callback delegate, tying the override
                    // applet back to this viewer's reload handler.
                    result = CallChildApplet("Welririx.CDR.Project.ProjSupervisorOverrideApplet",
                                             new EventDelegate(OnApplicationReload), application.ProjectApplicationKey);
                }
                else
                {
                    string message = "";
                    // Otherwise the localized OverrideNextStateNotAvailable message is shown
                    // instead.
                    message = LoadLocalString("OverrideNextStateNotAvailable");
                    result = OpenMessageBox(message);
                }
            }

            return result;
        }

        #endregion


        #endregion

        #region PRIVATE METHODS
        
        protected override IApplication GetCDRApplicationObject()
        {
            Result result = Result.Success;
            IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);
            // Returns the general application record held inside the project application, or null
            // when CompList holds none.
            if (application != null)
                return application.Application;

            return null;
        }

        #endregion


        #region Utilities ( GetPrimaryID )

         protected override Welririx.CDR.IApplicant GetPrimaryApplicant()
        {
            IProjectApplication application = (IProjectApplication)CompList.GetByID(m_APPL);
            if (application != null)
            {
                // Loads the application with Load before asking it for its primary applicant; null
                // is returned when CompList holds no application.
                if (!application.IsLoaded)
                {
                    application.Load();
                }
                return application.GetPrimaryApplicant();
            }

            return null;
         }
        #endregion
    }
}
