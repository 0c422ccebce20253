/*
 * Applet behind the application detail window. It loads one ApplicationDetail record by key, keeps
 * it in CompList under m_DETAIL_ID and opens the detail page. Later handlers fetch that same
 * record from CompList, so they depend on InitView having loaded and stored it. HasAccess combines
 * a status-code path with the path of the detail type's access item, and its answer drives the
 * save-button state, comment visibility and the loading of page extensions. Previous/Next
 * navigation removes agency children, redraws the window and repeats those steps. OnSave updates
 * the detail and advances the parent project application's process state.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

using Welririx.CDR;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Exceptions;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.AssetManagement;
using Welririx.Common;
using Welririx.Core.Business;


namespace Welririx.CDR.Project
{
    /// <summary>
    /// Handles the application detail 1 and 2 information display and database interaction.
    /// </summary>
	public class ProjApplicationViewerDetailApplet : Welririx.UI.Web.InfoViewerApplet 
	{
		#region CONSTANTS
		
		#region Private Constants
		/// <summary>
		/// Key under which the loaded detail is stored in CompList and registered with the info
		/// viewer.
		/// </summary>
		private const string m_DETAIL_ID = "ApplicationDetail";
        private const string m_NAVBARID="nbDetail";
        /// <summary>
        /// Client IDs of the two save buttons, which DisableSaveButton always sets together.
        /// </summary>
        private const string m_SAVEBUTTONID="btSaveOnNav";
		private const string NavBarSaveNCloseButton = "btnSaveClose";
		#endregion

		#endregion

		/// <summary>
		/// Key scoped to this applet instance; for example, an instance id of A1 gives A1_SOURCE.
		/// </summary>
		protected string SessionPopupSource
		{
			get
			{
				return this.VContext.InstanceId + "_SOURCE";
			}
		}

        protected override Result RetrieveStateSettings()
        {
            Result result = base.RetrieveStateSettings();
            return result;
        }

        protected override void SaveStateSettings(bool final)
        {
            base.SaveStateSettings(final);
        }

        /// <summary>
        /// Sets the default values for the application
        /// </summary>
        /// <returns>Success of failure of the Result object</returns>
        protected override Result SetDefaultValues()
        {
            Result result = base.SetDefaultValues();
            if (result.IsSuccess)
            {
                // Blue validation mode is set only when the base defaults succeeded.
                PageValidationMode = PageValidationMode.Blue;
            }
            return result;
        }

        protected override void CleanUpStateSettings()
        {
            base.CleanUpStateSettings();

        }

        /// <summary>
        /// Disables the save buttons
        /// </summary>
        /// <returns>Success of failure of the Result object</returns>
        private Result DisableSaveButton(bool Disable)
        {
            Result result = Result.Success;
            // Both buttons get the same state, and both command results are added, so a failure
            // queuing either one shows in the returned Result.
            result += Page.AddCommand(new CmdSetInternalButtonDisabled(m_SAVEBUTTONID, Disable));
			result += Page.AddCommand(new CmdSetInternalButtonDisabled(NavBarSaveNCloseButton, Disable));
            return result;
        }
        
        /// <summary>
        /// Rewursive function to find the navigation bar object for hiding tab comands.
        /// </summary>
        /// <param name="cont">Top lebel control to start looking for navigation bar object</param>
        /// <returns>Nvagation bar object found ot null if it was not found</returns>
        private NavigationBar findNavBar(System.Web.UI.Control cont)
        {
            // Depth-first search in child order: the control itself wins if it is a NavigationBar,
            // otherwise the first match among its descendants is returned, and null when there is
            // none.
            if (cont is NavigationBar)
            {
                return cont as NavigationBar;
            }
            else
            {
                if (cont.HasControls())
                {
                    for (int i = 0; i < cont.Controls.Count; i++)
                    {
                        NavigationBar result = findNavBar(cont.Controls[i]);
                        if (result != null)
                            return result;
                    }
                }
            }
            return null;
        }
        #region Initialization rules

        /// <summary>
        /// Gets the application detail value
        /// </summary>
        /// <param name="vals">The key passed in to the applet</param>
        /// <returns>A Result object</returns>
        public override Result InitView(object vals)
        {
            Result result = Result.Success;
            // Registers the viewer under m_DETAIL_ID before the record is loaded.
            base.InitInfoViewer(vals, m_DETAIL_ID);

            try
            {
                IApplicationDetail detail = (IApplicationDetail)NewComponent("Welririx.CDR.Project.ApplicationDetail");

                if (detail != null)
                {
                    // vals must render as an integer, for example "42" gives key 42. A non-numeric
                    // or null value throws, is caught below and shown in an error box, and the
                    // method still returns Success.
                    detail.ApplicationDetailKey = Int32.Parse(vals.ToString());
                    result = detail.LoadByKey();

                    if (result.IsSuccess)
                    {
                        // Only a successfully loaded record is stored, and only then is the window
                        // opened at 685 by 536.
                        CompList.Add(detail, m_DETAIL_ID);
                        OpenWindow(PagePath + "/ProjApplicationViewerDetail.aspx", 685, 536);
                    }
                }
            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }

            return result;
        }

        protected override Result InitialLoad()
        {
            Result result = Result.Success;
            try
            {
                IApplicationDetail detail = (IApplicationDetail)CompList.GetByID(m_DETAIL_ID);
                // Save buttons are disabled when the user lacks Update access. A missing record
                // makes HasAccess throw, which is caught and reported.
                result += DisableSaveButton(!this.HasAccess("Update", detail));
            }
            catch (Exception e)
            {
                OpenErrorBox(e);
            }
            // The base initial load runs after the access check even when that check failed.
            result += base.InitialLoad();
            return result;
        }

        /// <summary>
        /// Admin form handling
        /// </summary>
        /// <param name="val">User indentification</param>
        /// <param name="windowClosed">Whether to close or leave</param>
        /// <returns>A Result object</returns>
        public override Result InfoPreviousButtonClicked(object val, bool windowClosed)
        {
            Result result = Result.Success;

            IApplicationDetail detail = (IApplicationDetail)CompList.GetByID(m_DETAIL_ID);

            if(detail != null)
            {
                // Only a non-empty val triggers the extra work: agency children are removed before
                // the base class navigates, and the window is refreshed afterwards.
                if (val != null && val.ToString().Length > 0)
                {
                    result += detail.RemoveAgencyChildren();
                }

                result += base.InfoPreviousButtonClicked(val, windowClosed);

                if (val != null && val.ToString().Length > 0)
                {

                    // Redraws the window from VContext.Data. Only if that succeeds are the details
                    // tab rebuilt, comment visibility reapplied and Update access checked again
                    // using the detail fetched at the start.
                    result += ToWindow(VContext.Data);
                    if (result.IsSuccess)
                    {
                        Rule_swpDetails();
                        OnSelectComments();
                        result += DisableSaveButton(!this.HasAccess("Update", detail));
                    }
                }
            }

            return result;
        }
        /// <summary>
        /// Admin form handling
        /// </summary>
        /// <param name="val">User indentification</param>
        /// <param name="windowClosed">Whether to close or leave</param>
        /// <returns>A Result object</returns>
        public override Result InfoNextButtonClicked(object val, bool windowClosed)
        {
            Result result = Result.Success;
            IApplicationDetail detail = (IApplicationDetail)CompList.GetByID(m_DETAIL_ID);
            if (detail != null)
            {
                // Mirrors InfoPreviousButtonClicked step for step for forward navigation.
                if (val != null && val.ToString().Length > 0)
                {
                    result += detail.RemoveAgencyChildren();
                }

                result += base.InfoNextButtonClicked(val, windowClosed);

                 if (val != null && val.ToString().Length > 0)
                {
                    result += ToWindow(VContext.Data);
                    if (result.IsSuccess)
                    {
                        Rule_swpDetails();
                        OnSelectComments();
                        result += DisableSaveButton(!this.HasAccess("Update", detail));
                    }
                }
            }
            return result;
        }

        #region HelperMethod
        public bool HasAccess(string UpdateView, IApplicationDetail dtl)
        {
            bool hasAccess = false;

            IList<string> accessPathArray;
            IList<string> arrList = new List<string>();
            // Status-code path: CDR/Project/Status Codes/Application Detail, then UpdateView, then
            // Status and the parent project application's status code.
            arrList.Add("CDR");
            arrList.Add("Project");
            arrList.Add("Status Codes");
            arrList.Add("Application Detail");
            arrList.Add(UpdateView);
            arrList.Add("Status");
            arrList.Add(dtl.ProjectApplication.ProjectApplicationStatus.Code);

            // Fetches the access path of the access item tied to the detail's type.
            Result resultCheckAccessonApp = CurrentUser.GetAccessPath(dtl.ApplicationDetailType.AccessItem.AccessId,
                                            out accessPathArray);

            if (resultCheckAccessonApp.IsSuccess)
            {
                // The last element of that path is replaced by UpdateView, so [A, B, C] with View
                // becomes [A, B, View]; the path must hold at least one element.
                int iValue = accessPathArray.Count - 1;

                accessPathArray.RemoveAt(iValue);
                accessPathArray.Add(UpdateView);


                // Access needs both paths to pass. A failed path lookup shows a message box and
                // returns false.
                if (CurrentUser.HasAccess(accessPathArray) && CurrentUser.HasAccess(arrList))
                {
                    hasAccess = true;
                }
            }
            else OpenMessageBox("There was a problem getting the access id from the application detail type. " + resultCheckAccessonApp.Description);
            return hasAccess;
        }
        #endregion

        #region RuleMethod
        /// <summary>
        /// Rule method for populating application detail viewer tab 1
        /// </summary>
        /// <returns>A Result object</returns>
        public Result Rule_swpDetails()
        {
            Result result = Result.Success;

            string nameTab = "tbDetail";
            // Fills the tbDetail tab of tpViewerDetail with the details tab control; the extension
            // work below runs only if that succeeds.
            result += FillTab(GetDecoratedName("tpViewerDetail"), nameTab, PagePath + "/ProjApplicationViewerDetailsTab.ascx");
            if (result.IsSuccess)
            {
                IApplicationDetail detail = (IApplicationDetail)CompList.GetByID(m_DETAIL_ID);
                // Page extensions load only when the detail type names a class and the user has
                // View access.
                if (detail.ApplicationDetailType.ClassName.Length > 0)
                {
                    AgencyPageExtensionColl collPageExt;
                    ArrayList classNameList = new ArrayList();
                    classNameList.Add(detail.ApplicationDetailType.ClassName);

                    if (HasAccess("View", detail))
                    {
                        result = ServerApplication.GetPageExtensionCollection(classNameList, out collPageExt);
                        if (collPageExt != null)
                        {
                            // The container is found by its plain ID and given this applet's
                            // instance ID and moniker before the extension controls for
                            // ProjApplicationViewerDetail.aspx are added into it.
                            object obj = this.FindControl("UserControlUcc");
                            if (obj != null)
                            {
                                UserControlContainer contUcc = obj as UserControlContainer;
                                contUcc.AppletId = VContext.InstanceId;
                                contUcc.AppletMoniker = "Welririx.CDR.Project.ProjApplicationViewerDetailApplet";
                                result += ServerControlUtils.AddPageExtensionCollection(collPageExt,
                                                                           "ProjApplicationViewerDetail.aspx", (System.Web.UI.Control)obj);
                            }
                        }
                    }
                    
                }
            }
            return result;
        }

        /// <summary>
        /// Rule method for populating application detail viewer tab 2
        /// </summary>
        /// <returns>A Result object</returns>
        public Result Rule_swpComments()
        {
            Result result = Result.Success;

            string nameTab = "tbComment";
            // Loads the comments tab control into the tbComment tab of the same tab pane.
            result += FillTab(GetDecoratedName("tpViewerDetail"), nameTab, PagePath + "/ProjApplicationViewerDetailCommentsTab.ascx");

            return result;
        }
        #endregion
        #endregion

        #region Events

        /// <summary>
        /// Admin form handling
        /// </summary>
        /// <returns></returns>
        public Result OnSelectComments()
        {
            Result result = Result.Success;
            IApplicationDetail detail= (IApplicationDetail)CompList.GetByID(m_DETAIL_ID);

            // Visibility follows View access. It is set directly when the comments control exists
            // on the server page, and otherwise as a visible attribute through its decorated name.
            object objHC = this.FindControl("hcComments");
            HTMLComments hc = objHC as HTMLComments;
            if (hc != null)
            {
                hc.Visible = this.HasAccess("View", detail);
            }
            else
            {
                string nameHC = GetDecoratedName("hcComments");
                if (nameHC != null)
                {
                    result += SetControlAttribute(nameHC, "visible", this.HasAccess("View", detail));
                }
                else
                {
                    // With no decorated name, the comments tab is filled first and the method then
                    // runs again to apply visibility.
                    Rule_swpComments();
                    OnSelectComments();
                }
            }

            return result;
        }
        public Result OnClickSaveAndClose()
        {
            Result result = Result.Success;
            // The Save&Close marker makes OnSave close the window after a successful save.
            result += OnSave("Save&Close");
            return result;
        }
        public Result OnSave(params object[] objValues)
        {

            Result result = Result.Success;

            // When page validation fails, nothing is saved and Success is returned.
            if (ValidatePageControls())
            {
                IApplicationDetail detail = (IApplicationDetail)CompList.GetByID(m_DETAIL_ID);

                if (detail != null)
                {
                    string strSaveAndClose = NullDefault.StringDefault;
                    if (objValues != null && objValues.Length > 0)
                    {
                        // The first argument, if given, is read as a mode string; only Save&Close
                        // is acted on.
                        strSaveAndClose = Converter.CastToString(objValues[0]);
                    }

                    // Order matters: the detail is updated first, then the parent project
                    // application is loaded if needed and moved to its next process state, then
                    // the default save rule runs. Each step runs only after the previous one
                    // succeeded.
                    result = detail.UpdateApplicationDetail();
                    if (result.IsSuccess)
                    {
                        if (!detail.ProjectApplication.IsLoaded)
                        {
                            detail.ProjectApplication.Load();
                        }
                        result += detail.ProjectApplication.ProcessNextState();
                        if (result.IsSuccess)
                        {
                            result = DefaultSaveRule();
                        }
                    }
                    if (result.IsSuccess)
                    {
                        // The view is marked clean only when every step succeeded.
                        IsClean = true;
                    }
                    if (result.IsSuccess && strSaveAndClose.Equals("Save&Close"))
                    {
                        // Reload is requested only from a ProjApplicationViewerApplet parent; the
                        // modal view is closed in any case once a Save&Close save has succeeded.
                        if (this.ParentDelegate != null && this.ParentDelegate.Moniker == "Welririx.CDR.Project.ProjApplicationViewerApplet")
                        {
                            result += this.CallParentDelegate("OnApplicationReload", null);
                        }
                        result += this.CloseModalView();
                    }
                }
            }
            return result;
        }

        public Result OnClose()
        {
            Result result = Result.Success;

            // Closing without saving still asks a ProjApplicationViewerApplet parent to reload
            // before the modal view closes.
            if (this.ParentDelegate != null && this.ParentDelegate.Moniker == "Welririx.CDR.Project.ProjApplicationViewerApplet")
            {
                result += this.CallParentDelegate("OnApplicationReload", null);
            }
            result += this.CloseModalView();

            return result;
        }

        #endregion
	}
}
