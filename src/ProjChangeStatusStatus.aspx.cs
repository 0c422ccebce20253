/*
 * Declares a page that holds the status and process-state controls, and an applet that drives it
 * for one application or for many at once. InitView opens one of three pages (single, multiple of
 * the same type, or multiple of mixed types) and records that choice in state values:
 * "CurrentPage", "ChangeMode", "MultiKeys", "SameType" and "APType". On first load, InitialLoad
 * reads "CurrentPage" to fill the state drop-down with status codes. Two popups fill controls, and
 * each remembers the opening control in the session. Save checks the chosen status against the
 * status-code links for the application type, then updates one application or every selected
 * application the user has the right to change. CleanUpStateSettings clears all of these values.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;

// PF # 601
// Including the file for changing the Status and State for multiple Applications at once 
// the file includes two forms of the functionality
// 1 -- status selection and the displaying of the possible status,
// which then sets the milestones for all the status and milestones while saving
// 2 -- consists of the normal interface which was the original code

// Naming Conventions
// ProjChangeStatusState -     extended from page class, used to train corresponding APS file which is the applet

namespace Welririx.CDR.Project
{
    /// <summary>
    /// ProjChangeStatusState is the extended page class for view and update
    /// Inherits from Page class
    /// <remarks>
    ///	ProjChangeStatusState provides basic methods 
    ///				 to use the change status/State page .
    ///	Process is trained to handle stuff required for
    ///	the change status/state page
    /// </remarks>
    /// </summary>
    public class ProjChangeStatusState : Welririx.UI.Web.Controls.Page
    {
        #region Controls
        /// <summary>
        /// The applet reads and writes three of these controls by ID string: ddbApplicationState,
        /// ebProcessStatus and ebApplicationStatus. Renaming one of these fields without also
        /// changing the string lookups breaks those lookups.
        /// </summary>
        protected Welririx.UI.Web.Controls.NavigationBar	nbChangeStateStatus;
        protected Welririx.UI.Web.Controls.EditBox		ebApNumber;
        protected Welririx.UI.Web.Controls.EditBox		ebProcessStatus;
        protected Welririx.UI.Web.Controls.HTMLComments	HTMLStatusLogComments;
        protected Welririx.UI.Web.Controls.GroupBox				GroupBox3;
        protected Welririx.UI.Web.Controls.DropDownItem		ddiStateOpen;
        protected Welririx.UI.Web.Controls.DropDownItem		ddiStateClosed;
        protected Welririx.UI.Web.Controls.DropDownItem		ddiStateVoid;
        protected Welririx.UI.Web.Controls.DropDownItem		ddiStateDeleted;
        protected Welririx.UI.Web.Controls.DropDownItem		ddiStateStopWork;
        protected Welririx.UI.Web.Controls.Button		button1;
        protected Welririx.UI.Web.Controls.GroupBox				GroupBox1;
        protected Welririx.UI.Web.Controls.GroupBox				GroupBox2;
        protected Welririx.UI.Web.Controls.EditBox		ebApplicationStatus;
        protected Welririx.UI.Web.Controls.DropDownBox ddbApplicationState;
        #endregion
        #region Controls Exposure

        /// <summary>
        /// HTML Controls exposure
        /// </summary>
        public DropDownBox ApplicationStateBox
        {
            get
            {
                // The applet reaches the drop-down through this property in InitialLoad and sets
                // its DefaultValue to the application's current status.
                return ddbApplicationState;
            }
        }
        
        #endregion
       
        #region Web Form Designer generated code
        /// <summary>
        /// InitializeComponent hooks this to Load, but it does nothing; the applet fills the
        /// drop-down.
        /// </summary>
        private void Page_Load(object sender, EventArgs e)
        {

        }

        /// <summary>
        /// OnInit
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP+ Designer.
            //
            InitializeComponent();

            // InitializeComponent runs before the base OnInit, so the header title, page ID and
            // Load handler are set when the base initialization runs.
            base.OnInit(e);
        }
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			base.HeaderTitle = "Change Application Status/ Milestone";
            this.ID = "ChangeStateStatus";
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion


    }

/// <summary>
/// ProjChangeStatusStateApplet class
/// </summary>
public class ProjChangeStatusStateApplet : ChildVisualApplet
{
#region Internal Variables
	/// <summary>
	/// Applet Constants
	/// </summary>
	private const string m_APPROJ			= "ProjectApplication";
	/// <summary>
	/// CompList ID of the StatusLog component that is passed to the update calls in
	/// OnChangeStateStatusSave.
	/// </summary>
	private const string m_STATLOG		= "StatusLog";
	/// <summary>
	/// State keys under which the two fields below survive postbacks, through SaveStateSettings and
	/// RetrieveStateSettings.
	/// </summary>
	private const string m_CurApplicationStatus = "CurAPPROJApplicationStatus";
	private const string m_CurProcessState = "CurAPPROJProcessState";
	/// <summary>
	/// CompList ID under which InitialLoad stores the loaded status-code collection.
	/// </summary>
	private const string m_STATUS = "StatusCode";
	/// <summary>
	/// InitView sets these from the loaded application's status and process-state code; they start
	/// empty for the multi-application path.
	/// </summary>
	private string m_CurApplicationStatusVar = "";
	private string m_CurProcessStateVar = "";

	/// <summary>
	/// Session key holding the control that opened a popup
	/// </summary>
	protected string SessionPopupSource
	{
		// The instance ID is part of the key, so two applet instances in one session keep separate
		// popup sources; instance "A7" gives "A7_SOURCE".
		get
		{
			return VContext.InstanceId + "_SOURCE";
		}
	}

#endregion


	#region Applet Overridables
	#region SetDefaultValues - Set up components and system settings
	/// <summary>
	/// SetDefaultValues
	/// adding the Component ProjectApplication to this applet's CompList. Here
	/// component is added with the ID m_APPROJ.  
	/// </summary>
	/// <returns>Result</returns> 
	protected override Result SetDefaultValues()
	{
		// Only the base result can change rslt here; an exception still returns whatever rslt held
		// when it was thrown.
		Result rslt=Result.Success;
		try
		{
			rslt=base.SetDefaultValues();

			if(CompList!=null)
			{
				// Clearing drops any components the base call added, so the list holds just the
				// two components below under known IDs.
				CompList.Clear();
			}            
			// The ProjectApplication under m_APPROJ is the main component named in
			// GetMainBusObjPageCollection and is looked up by that ID in every handler.
			CompList.Add(NewComponent("Welririx.CDR.Project.ProjectApplication", Context.CurrentUser), m_APPROJ);
			CompList.Add(NewComponent("Welririx.CDR.Project.StatusLog", Context.CurrentUser),m_STATLOG);
		}
		catch(Exception e)
		{
			// Errors are shown in an error box instead of being rethrown.
			OpenErrorBox(e);
		}
		return rslt;
	}
	#endregion


	#region State settings
	/// <summary>
	/// the state values that was saved as viewstate is retrieved in this area
	/// Retrieves m_CurProcessStateVar and m_CurApplicationStatusVar values
	/// from GetStateValue
	/// </summary>
	/// <returns></returns>
	protected override Result RetrieveStateSettings()
	{
		// The base settings are restored first, then this applet's two values, under the same keys
		// SaveStateSettings writes.
		Result rslt = base.RetrieveStateSettings();
		m_CurApplicationStatusVar = (string) GetStateValue(m_CurApplicationStatus);
		m_CurProcessStateVar = (string) GetStateValue(m_CurProcessState);
		return rslt;
	}

	/// <summary>
	/// These settings are stored for this particular applet
	/// Stores m_CurApplicationStatus and m_CurProcessState with respect
	/// to m_CurApplicationStatusVar and m_CurProcessStateVar
	/// </summary>
	protected override void SaveStateSettings(bool final)
	{
		base.SaveStateSettings(final);
		// These keys must match the ones read in RetrieveStateSettings and cleared in
		// CleanUpStateSettings.
		SaveStateValue(m_CurApplicationStatus,m_CurApplicationStatusVar);
		SaveStateValue(m_CurProcessState,m_CurProcessStateVar);
	}


	/// <summary>
	/// These cleanups are done for different status and milestone view
	/// Clears the values of m_CurApplicationStatus, m_CurProcessState,
	/// "CurrentPage", "MultiKeys", "ChangeMode", "SameType", "APType" and
	/// removes session object SessionPopupSource
	/// </summary>
	protected override void CleanUpStateSettings()
	{
		// Clears every state value that InitView and the save path rely on, plus the popup-source
		// session entry, so a later opening cannot pick up an earlier mode, key list or type.
		base.CleanUpStateSettings();
		ClearStateValue(m_CurApplicationStatus);
		ClearStateValue(m_CurProcessState);
		ClearStateValue("CurrentPage");
		ClearStateValue("MultiKeys");
		ClearStateValue("ChangeMode");
		ClearStateValue("SameType");
		ClearStateValue("APType");
		VContext.Session.Remove(SessionPopupSource);
	}
	#endregion
#endregion

	#region Initialization

	/// <summary>
	/// GetMainBusObjPageCollection
	/// takes ProjectApplication component as the main component of the 
	/// applet and adding them into the Welririx Core Result BusObjColl class object
	/// </summary>
	/// <param name="BusObjColl"></param>
	/// <returns>Result</returns>
	public override Welririx.Core.Result GetMainBusObjPageCollection(out BusObjPageCollection BusObjColl)
	{
		//Make the Project Application component the main component of the applet
		BusObjColl = new BusObjPageCollection();
		((ArrayList)BusObjColl).Add(new BusObjPageItem("ProjChangeStatusState.aspx", "Welririx.CDR.Project.ProjectApplication", m_APPROJ));
		// The single entry ties ProjChangeStatusState.aspx to the ProjectApplication component
		// registered under m_APPROJ.
		return Result.Success;
	}


	/// <summary>
	/// InitialLoad
	/// here we check the state values and load the status codes and 
	/// add the status codes to the collection CompList with the ID m_STATUS
	/// </summary>
	/// <returns>Result</returns>
	protected override Result InitialLoad()
	{
		Result rslt = Result.Success;
		rslt += base.InitialLoad();

        // The drop-down is filled only when the base load succeeded; otherwise the base result is
        // returned unchanged.
        if (rslt.IsSuccess)
        {
            //Load Status Codes
            string stateLastPage = (string)GetStateValue("CurrentPage");

            //If it is a single Status Milestone View
            if (stateLastPage != null && stateLastPage.CompareTo("ProjChangeStatusState.aspx") == 0)
            {
                // The three branches below fill the same drop-down in the same way; only the
                // single-application branch also preselects the current status.
                DropDownBox ctrl_DropDownList = (DropDownBox)this.FindControl("ddbApplicationState");
                if (ctrl_DropDownList != null)
                {
                    IProjectStatusCodeCollection statusCol = (IProjectStatusCodeCollection)NewComponent("Welririx.CDR.Project.ProjectStatusCodeCollection");
                    if (statusCol != null)
                    {
                        // i counts the generated items, so each gets its own ID,
                        // "dbi0", "dbi1" and so on.
                        int i = 0;
                        // rslt is overwritten by the collection load, so a failed or empty load
                        // leaves the drop-down empty and that load result is returned.
                        rslt = statusCol.Load();
                        if (rslt.IsSuccess && !rslt.IsNoDataFound)
                        {
                            foreach (IProjectStatusCode statCodeVar in statusCol)
                            {
                                DropDownItem item = new DropDownItem();
                                if (item != null)
                                {
                                    item.ID = "dbi" + (i++).ToString();
                                    // Text and Value are both the code, so the value posted back
                                    // is the status code itself.
                                    item.Text = statCodeVar.Code;
                                    item.Value = statCodeVar.Code;
                                }
                                ctrl_DropDownList.AddItem(item);
                            }
                            //We need the list of the status's in the eval
                            CompList.Add(statusCol, m_STATUS);

                            //Cast the Page Class to ProjChangeStatusState class
                            ProjChangeStatusState chgSttPage = this.Page as ProjChangeStatusState;
                            // The "as" cast gives null when the page is not a
                            // ProjChangeStatusState, and then no default is set.
                            if (chgSttPage != null)
                            {
                                IProjectApplication prjApp = (IProjectApplication)CompList.GetByID(m_APPROJ);
                                if (prjApp != null)
                                {
                                    // Preselects the application's current status, which InitView
                                    // loaded before opening this page.
                                    chgSttPage.ApplicationStateBox.DefaultValue = prjApp.ProjectApplicationStatus.ToString();
                                }
                            }
                        }
                    }
                }
                //else if it is a multiple status milestone view
            }
            else if (stateLastPage != null && stateLastPage.CompareTo("ProjChangeMultiStatusMilestone.aspx") == 0)
            {
                // Multi-application page for applications of one type: the drop-down is filled but
                // no default is set, because no single application is loaded.
                DropDownBox ctrl_DropDownList = (DropDownBox)this.FindControl("ddbApplicationState");
                if (ctrl_DropDownList != null)
                {
                    IProjectStatusCodeCollection statusCol = (IProjectStatusCodeCollection)NewComponent("Welririx.CDR.Project.ProjectStatusCodeCollection");
                    if (statusCol != null)
                    {
                        int i = 0;
                        rslt = statusCol.Load();
                        if (rslt.IsSuccess && !rslt.IsNoDataFound)
                        {
                            foreach (IProjectStatusCode statCodeVar in statusCol)
                            {
                                DropDownItem item = new DropDownItem();
                                if (item != null)
                                {
                                    item.ID = "dbi" + (i++).ToString();
                                    item.Text = statCodeVar.Code;
                                    item.Value = statCodeVar.Code;
                                }
                                ctrl_DropDownList.AddItem(item);
                            }
                            //We need the list of the status's in the eval
                            CompList.Add(statusCol, m_STATUS);
                        }
                    }
                }
            }
            else if (stateLastPage != null && stateLastPage.CompareTo("ProjChangeMultiStatusOnly.aspx") == 0)
            // else if it is a multiple status only view
            {
                // Multi-application page for mixed types: filled the same way, without a default.
                DropDownBox ctrl_DropDownList = (DropDownBox)this.FindControl("ddbApplicationState");
                if (ctrl_DropDownList != null)
                {
                    IProjectStatusCodeCollection statusCol = (IProjectStatusCodeCollection)NewComponent("Welririx.CDR.Project.ProjectStatusCodeCollection");
                    if (statusCol != null)
                    {
                        int i = 0;
                        rslt = statusCol.Load();
                        if (rslt.IsSuccess && !rslt.IsNoDataFound)
                        {
                            foreach (IProjectStatusCode statCodeVar in statusCol)
                            {
                                DropDownItem item = new DropDownItem();
                                if (item != null)
                                {
                                    item.ID = "dbi" + (i++).ToString();
                                    item.Text = statCodeVar.Code;
                                    item.Value = statCodeVar.Code;
                                }
                                ctrl_DropDownList.AddItem(item);
                            }
                            //We need the list of the status's in the eval
                            CompList.Add(statusCol, m_STATUS);
                        }
                    }
                }
            }
        }
        // When "CurrentPage" is null or names another page, no branch runs and the base result is
        // returned.
        return rslt;
    }
	#endregion


    #region Display Methods
    /// <summary>
    /// Selected row to be displayed
    /// </summary>
    /// <param name="objKey">Primary Key</param>
    /// <returns>Result code</returns>
    public override Result InitView(object objKey)
    {
        // objKey must be a boxed int; any other type makes the cast throw, and the catch shows the
        // error.
        Result rslt = Result.Success;
        try
        {
            int intPK = (int)objKey;
            IProjectApplication busPrjAppl = (IProjectApplication)CompList.GetByID(m_APPROJ);
            busPrjAppl.ProjectApplicationKey = intPK;
            // The key set on the main component selects the record that LoadByKey reads.
            rslt=busPrjAppl.LoadByKey();
            if(rslt.IsSuccess)
            {
                // Captures the current status and process-state code so SaveStateSettings keeps
                // them across postbacks.
                m_CurApplicationStatusVar=busPrjAppl.ProjectApplicationStatus.ToString();
                m_CurProcessStateVar=busPrjAppl.ProcessState.Code.ToString();
                // The state values are saved after the window is opened; "CurrentPage" selects the
                // InitialLoad branch, and "Single" selects the single paths in save and in
                // ProcessStatePopup.
                rslt = OpenWindow(PagePath + "/ProjChangeStatusState.aspx", 800, 636);
                SaveStateValue("CurrentPage", "ProjChangeStatusState.aspx");
                SaveStateValue("ChangeMode", "Single");
            }
            else
            {
                // A failed load is turned into an exception so the catch shows its description;
                // rslt still holds the failed result.
                throw new Exception(rslt.Description);
            }
        }
        catch (Exception e)
        {
            OpenErrorBox(e);
        }
        return rslt;
    }

    /// <summary>
    /// Method overloading initview with the ArrayList and the boolean parameters
    /// </summary>
    /// <param name="oKeys">The ArrayList which stores all the primary keys of the
    /// applications which need their status and milestone to be changed</param>
    /// <param name="bSameType">specifies whether the multiple applications are of
    /// different types or the same type, and declares which page to load</param>
    /// <returns></returns>
    public Result InitView(ArrayList oKeys, bool bSameType, int nApTypeKey)
    {
        // This path loads no application; the type key and the key list travel in state instead.
        Result rslt = Result.Success;
        // Same type: the milestone page, because one type key determines the milestones. Mixed
        // types: the page that changes status only.
        if (bSameType)
        {
            rslt = OpenWindow(PagePath + "/ProjChangeMultiStatusMilestone.aspx", 800, 636);
            SaveStateValue("CurrentPage", "ProjChangeMultiStatusMilestone.aspx");
        }
        else
        {
            rslt = OpenWindow(PagePath + "/ProjChangeMultiStatusOnly.aspx", 800, 636);
            SaveStateValue("CurrentPage", "ProjChangeMultiStatusOnly.aspx");
        }
        // The keys are stored for the save loop, and APType stands in for the main application's
        // type on the multi pages.
        SaveStateValue("MultiKeys", oKeys);
        SaveStateValue("ChangeMode", "Multiple");
        SaveStateValue("SameType", bSameType);
        SaveStateValue("APType", nApTypeKey);
        return rslt;
    }
    #endregion





    #region Event Delegates

    /// <summary>
    /// When the typed process-state code changes, looks up that code for the application type and
    /// copies its linked application status into ebApplicationStatus. An empty entry does nothing
    /// and returns Success.
    /// </summary>
    public Result OnProcessStateTextChanged()
    {
        Result rslt = Result.Success;
        string strProcState = (string)GetControlValueContaining("ebProcessStatus");
        if (strProcState.Length > 0)
        {
            IProjectApplication busPrjAppl = (IProjectApplication)CompList.GetByID(m_APPROJ);
            if (busPrjAppl != null)
            {
                IApplicationProcessState busProcState = (IApplicationProcessState)(ServerApplication.NewComponent
                    ("Welririx.CDR.Project.ApplicationProcessState", null, CurrentUser));
                if (busProcState != null)
                {
                    // Milestone codes are looked up per application type, so the type key must be
                    // set before Load. On multi-application pages the main application is not
                    // loaded, so the type comes from the APType state.
                    if (!busPrjAppl.IsLoaded)
                    {
                        busProcState.ApplicationType.ApplicationTypeKey = Converter.CastToInt(GetStateValue("APType"));
                    }
                    else
                    {
                        busProcState.ApplicationType.ApplicationTypeKey = busPrjAppl.ApplicationType.ApplicationTypeKey;
                    }
                    // The code and the type key set above together identify the process state that
                    // Load reads.
                    busProcState.Code = strProcState;
                    rslt = busProcState.Load();
                    if (rslt.IsSuccess && !rslt.IsNoDataFound)
                    {
                        // Only a non-blank linked status overwrites ebApplicationStatus; a process
                        // state with no status leaves the box as it was.
                        if (busProcState.ProjectApplicationStatus.Code.Length > 0 && busProcState.ProjectApplicationStatus.Code.Trim() != "")
                        {
                            SetControlValue("ebApplicationStatus", busProcState.ProjectApplicationStatus.Code);
                        }
                    }
                }
                else
                {
                    // The message is shown, but rslt stays Success.
                    OpenMessageBox("Cannot create ProcessState Object");
                }
            }
        }
        return rslt;
    }

    /// <summary>
    /// Opens the status-code popup, passing true and the application type key. The type key comes
    /// from APType when the main application is not loaded (multi pages). If the main component is
    /// missing, no popup opens and Success is returned.
    /// </summary>
    public Result OnRuleStatusSearch()
    {
        Result rslt = Result.Success;
        object[] oPassInfo = new object[2];
        oPassInfo[0] = true;
        IProjectApplication busPrjAppl = (IProjectApplication)CompList.GetByID(m_APPROJ);
        if (busPrjAppl != null)
        {
            if (!busPrjAppl.IsLoaded)
            {
                oPassInfo[1] = GetStateValue("APType");
            }
            else
            {
                oPassInfo[1] = busPrjAppl.ApplicationType.ApplicationTypeKey;
            }
            // Records which control opened the popup so OnRuleStatusSearchClose can write the
            // selection back into it.
            VContext.Session[SessionPopupSource] = VContext.SourceID;
            rslt = CallChildApplet("Welririx.CDR.Project.ProjStatusCodePopupApplet", new EventDelegate(OnRuleStatusSearchClose), oPassInfo);
        }
        return rslt;
    }

    /// <summary>
    /// Callback from the status-code popup. The selected key is written only when the first
    /// argument is a GridState and a popup source was recorded; otherwise, and when nothing was
    /// selected, it returns Success.
    /// </summary>
    public Result OnRuleStatusSearchClose(params object[] info)
    {
        if (info != null && info.Length > 0)
        {
            if (info[0] is GridState && VContext.Session[SessionPopupSource] != null)
            {
                string strPopSrc = (string)VContext.Session[SessionPopupSource];
                // The session entry is removed before use, so a later popup cannot reuse this
                // source.
                VContext.Session.Remove(SessionPopupSource);
                GridState stPop = info[0] as GridState;
                if (stPop.SelectedKey != null)
                {
                    // The selected key is converted to a string and set on the control that opened
                    // the popup.
                    return SetControlValue(strPopSrc, Converter.CastToString(stPop.SelectedKey));
                }
            }
        }
        return Result.Success;
    }

    /// <summary>
    /// On Cancel
    /// </summary>
    public void OnChangeStateStatusCancel()
    {
        // Clears the components so nothing pending is kept, then closes without saving.
        CompList.Clear();
        CloseView();
    }

    /// <summary>
    /// On Save
    /// </summary>
    /// <returns>Result Code</returns>
    public Result OnChangeStateStatusSave()
    {
        // Save runs in four steps: resolve a typed process-state code to its record, validate the
        // page, check the status against the status-code links, then update one application or
        // many.
        Result rslt = Result.Success;
        IProjectApplication busApp = (IProjectApplication)CompList.GetByID(m_APPROJ);
        if (busApp != null)
        {
            // This runs when a code was typed but the key is still the default. A separate object
            // first checks that the code exists for this application type; only then is the
            // application's own process state loaded by ID. The result of that second load is not
            // checked.
            if (busApp.ProcessState.Code.Length > 0 && busApp.ProcessState.Code != " " && busApp.ProcessState.ProcessStateKey <= 1) // 1 is the default key
            {
                IApplicationProcessState busProcState = (IApplicationProcessState)(ServerApplication.NewComponent
                    ("Welririx.CDR.Project.ApplicationProcessState", null, CurrentUser));
                if (busProcState != null)
                {
                    busProcState.Code = busApp.ProcessState.Code;
                    busProcState.ApplicationType = busApp.ApplicationType;
                    Result rsltLoad = busProcState.LoadByID();
                    if (rsltLoad.IsSuccess && !rsltLoad.IsNoDataFound)
                    {
                        busApp.ProcessState.LoadByID();

                    }
                }
            }
            // When page validation fails, nothing is saved and rslt is still Success.
            if (ValidatePageControls())
            {
                bool bValidStatus = false;
                string strMode = (string)GetStateValue("ChangeMode");
                IStatusCodeLinkCollection busStatusCodes = (IStatusCodeLinkCollection)NewComponent("Welririx.CDR.Project.StatusCodeLinkCollection");
                if (busStatusCodes != null && busApp != null && strMode != null)
                {
                    // All links are loaded and scanned in memory below; the load result is not
                    // checked.
                    busStatusCodes.Load();
                    string strSelStat = busApp.ProjectApplicationStatus.Code;
                    int intAppKey;
                    // Single mode uses the loaded application's type; Multiple mode uses the
                    // APType key saved by the list overload of InitView.
                    if (strMode.CompareTo("Single") == 0)
                    {
                        intAppKey = busApp.ApplicationType.ApplicationTypeKey;
                    }
                    else
                    {
                        intAppKey = Converter.CastToInt(GetStateValue("APType"));
                    }
                    // A non-blank status is valid only if some link pairs it with this type key.
                    // For example, type key 5 with status "OPEN" passes only when a link has key 5
                    // and code "OPEN".
                    if (strSelStat.Length > 0 && strSelStat.Trim() != "")
                    {
                        foreach (IStatusCodeLink stLink in busStatusCodes)
                        {
                            if (stLink.ApplicationTypeKey.ApplicationTypeKey == intAppKey && stLink.StatusCode.Code == strSelStat)
                            {
                                bValidStatus = true;
                                break;
                            }
                        }
                    }
                    else if (strSelStat.Length == 0 && strMode.CompareTo("Multiple") == 0)
                    {
                        bValidStatus = true;
                    }
                    if (bValidStatus)
                    {
                        IStatusLog busStatus = (IStatusLog)CompList.GetByID(m_STATLOG);
                        if (busStatus != null)
                        {
                            if (strMode.CompareTo("Single") == 0)
                            {
                                // Single mode updates the loaded application with the status log.
                                // On success the view closes with a message naming the application
                                // number and opens the application viewer applet for that key.
                                rslt = busApp.UpdateProcessState(busStatus);
                                if (rslt.IsSuccess)
                                {
                                    int intAPPKey = busApp.ProjectApplicationKey;
                                    string strAPNumber = busApp.ApplicationNumber;
                                    CloseView(intAPPKey, null, true, true, intAPPKey, "Successfully changed the Application Status and Milestone for Application #" + strAPNumber, "", "", "Welririx.CDR.Project.ProjApplicationViewerApplet", intAPPKey);
                                }
                            }
                            else
                            {
                                ArrayList oKeyList = new ArrayList();
                                ArrayList oKeySave = new ArrayList();
                                if (oKeyList != null && oKeySave != null)
                                {
                                    // The cast needs "SameType" to hold a bool, which the list
                                    // overload of InitView stores.
                                    bool bSameType = (bool)GetStateValue("SameType");
                                    oKeyList = (ArrayList)GetStateValue("MultiKeys");
                                    // Each key is reloaded to find the application's type name and
                                    // current status. Both go into the access-right paths; for
                                    // example, type "Permit" with status "OPEN" gives
                                    // ".../Application Types/Permit/..." and ".../Status/OPEN".
                                    // Keys that fail the check are skipped without a message.
                                    for (int i = 0; i < oKeyList.Count; i++)
                                    {
                                        IProjectApplication tmpProjApp = (IProjectApplication)NewComponent("Welririx.CDR.Project.ProjectApplication");
                                        if (tmpProjApp != null)
                                        {
                                            tmpProjApp.ProjectApplicationKey = Converter.CastToInt(oKeyList[i]);
                                            tmpProjApp.LoadByKey();
                                            Boolean bHaveRight = CurrentUser.HaveAccRight("CDR/Project/Application Types/" + tmpProjApp.ApplicationType.ApplicationType + "/Application/View Application/Action Menu/Change Appl Status and State",
                                                    "CDR/Project/Status Codes/Application/View Application/Action Menu/Change Appl Status and State/Status/" + tmpProjApp.ProjectApplicationStatus.Code);//Bug 5597
                                            if (bHaveRight)
                                            {
                                                oKeySave.Add(tmpProjApp.ProjectApplicationKey);
                                            }
                                        }
                                    }
                                    // Only the permitted keys are updated. The last argument is
                                    // the inverse of bSameType: mixed types pass true and same
                                    // type passes false.
                                    rslt = busApp.UpdateStatusMilestoneForMultipleApplications(oKeySave, busStatus, (bSameType == true) ? false : true);
                                    if (rslt.IsSuccess)
                                    {
                                        // On success the view closes with the "Save" argument.
                                        rslt = CloseView(true, "Save");
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        rslt.Code = unchecked((int)0xC0000001);
                        // The description is shown as a validation message on the status box,
                        // using its decorated control name.
                        rslt.Description = "Invalid Status Code";
                        SetValidationMessage(GetDecoratedName("ebApplicationStatus"), rslt.Description);
                    }
                }
            }
        }
        // Also returns the last update or close result, or Success when the main component is
        // missing.
        return rslt;
    }

    #region PopUps
    /// <summary>
    /// Opens the process-state popup, passing true and an application type key. In Single mode the
    /// application is loaded if needed to get its type; in Multiple mode APType is passed only when
    /// it is above 1, otherwise the slot stays null. The popup also opens when no mode is stored.
    /// </summary>
    public Result ProcessStatePopup()
    {
        Result rslt = Result.Success;
        object[] oPassInfo = new object[2];
        oPassInfo[0] = true;
        string strMode = (string)GetStateValue("ChangeMode");
        if (strMode != null)
        {

            if (strMode.CompareTo("Single") == 0)
            {
                IProjectApplication busPrjAppl = (IProjectApplication)CompList.GetByID(m_APPROJ);
                if (busPrjAppl != null)
                {
                    if (!busPrjAppl.IsLoaded)
                    {
                        busPrjAppl.LoadByKey();
                    }
                    oPassInfo[1] = busPrjAppl.ApplicationType.ApplicationTypeKey;
                }
            }
            else
            {
                // The direct cast needs APType to hold an int, which the list overload of InitView
                // stores.
                int intAPType = (int)(GetStateValue("APType"));
                if (intAPType > 1)
                {
                    oPassInfo[1] = intAPType;
                }
            }
        }
        // The source is stored before the child applet is called, because PopupClosed reads it
        // when the popup returns.
        VContext.Session[SessionPopupSource] = VContext.SourceID;
        rslt = CallChildApplet("Welririx.CDR.Project.ProjProcessStatePopupApplet", new EventDelegate(PopupClosed), oPassInfo);
        return rslt;
    }
    /// <summary>
    /// Callback from the process-state popup. It finds the selected row's process-state key, sets
    /// that key on the application, copies the linked status into ebApplicationStatus, and finally
    /// writes the selected key into the control that opened the popup.
    /// </summary>
    public Result PopupClosed(params object[] info)
    {
        Result rslt = Result.Success;
        if (info != null && info.Length > 0)
        {
            if (info[0] is GridState && VContext.Session[SessionPopupSource] != null)
            {
                string strPopSrc = (string)VContext.Session[SessionPopupSource];
                VContext.Session.Remove(SessionPopupSource);
                GridState stPop = info[0] as GridState;
                if (stPop != null)
                {
                    // For each selected row, only the cell bound to
                    // ApplicationProcessState.ProcessStateKey is used, and keys of 1 or less are
                    // ignored.
                    if (stPop.SelectedRows.Count > 0)
                    {
                        foreach (GridState.GridRow row in stPop.SelectedRows)
                        {
                            foreach (GridState.GridCell cell in row.Cells)
                            {
                                if (cell.Column.ID != null && cell.Column.Bind.CompareTo("ApplicationProcessState.ProcessStateKey") == 0)
                                {
                                    int intPrcsStateKey = int.Parse(cell.Value.ToString());
                                    if (intPrcsStateKey > 1)
                                    {
                                        IProjectApplication busPrjAppl = (IProjectApplication)CompList.GetByID(m_APPROJ);
                                        if (busPrjAppl != null)
                                        {
                                            // The key goes onto the main application, so save uses
                                            // this process state. A separate object is loaded to
                                            // read the status linked to it.
                                            busPrjAppl.ProcessState.ProcessStateKey = intPrcsStateKey;
                                            IApplicationProcessState busProcState = (IApplicationProcessState)(ServerApplication.NewComponent
                                                ("Welririx.CDR.Project.ApplicationProcessState", null, CurrentUser));
                                            if (busProcState != null)
                                            {
                                                busProcState.ProcessStateKey = intPrcsStateKey;
                                                rslt = busProcState.LoadByKey();
                                                if (rslt.IsSuccess && !rslt.IsNoDataFound)
                                                {
                                                    if (busProcState.ProjectApplicationStatus.Code.Length > 0 && busProcState.ProjectApplicationStatus.Code.Trim() != "")
                                                    {
                                                        SetControlValue("ebApplicationStatus", busProcState.ProjectApplicationStatus.Code);
                                                    }
                                                }
                                            }
                                            else
                                            {
                                                OpenMessageBox("Cannot create ProcessState Object");
                                            }
                                            // The break only leaves the cell loop; later selected
                                            // rows still run, so with rows keyed 4 and then 7 the
                                            // application ends with key 7.
                                            break;
                                        }
                                    }
                                }
                            }
                        }
                    }
                    // When a key was selected, the result of writing it to the source control
                    // replaces rslt.
                    if (stPop.SelectedKey != null)
                    {
                        return SetControlValue(strPopSrc, Converter.CastToString(stPop.SelectedKey));
                    }
                }
            }
        }
        // Otherwise the result of the last process-state load is returned, or Success if none ran.
        return rslt;
    }
    #endregion
    #endregion
}    
}
