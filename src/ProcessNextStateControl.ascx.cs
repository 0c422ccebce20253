/*
 * Edits the settings of a batch task: a number of records per commit, an application type, a work
 * type and a priority. The applet gets the settings as XML, deserializes them into a
 * ProjectApplicationNextStateBatchConfig and keeps that object in applet state under the
 * "ConfigData" key. InitialLoad copies the stored object into the four edit boxes of the user
 * control. OnValidate reads the boxes back, looks up each code through its business component, and
 * saves the object only when every check passes. TaskConfig then serializes the stored object back
 * to XML for the caller.
 */
namespace Welririx.CDR.Project
{
    using System;
    using System.IO;
    using System.Text;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Xml.Serialization;
    using Welririx.Core;
    using Welririx.Core.BatchProcessing;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.DataBinding;
    using Welririx.UI.Web.Events;

    /// <summary>
    /// This applet is to setup the needed configuration for the process next applet to move
    /// projects from one work flow stage to the next
    /// </summary>
    public class ProcessNextStateControl : System.Web.UI.UserControl
    {
        /// <summary>
        /// The applet reads and writes these edit boxes by their IDs: "ebApplType", "ebWorkType",
        /// "ebPriority" and "ebNumOfRec", in SetFieldValues and GetFieldValues.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebApplType;
        protected Welririx.UI.Web.Controls.EditBox ebWorkType;
        protected Welririx.UI.Web.Controls.EditBox ebPriority;
        protected Welririx.UI.Web.Controls.EditBox ebNumOfRec;
        protected Welririx.UI.Web.Controls.Label Label1;
        protected Welririx.UI.Web.Controls.Label lbRecordTitle;

        #region OnLoads
            
        /// <summary>
        /// Handles the Page_Load event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }
                        
        #endregion OnLoads

        /// <summary>
        /// InitializeComponent runs before base.OnInit, so the Load handler is attached during
        /// initialization, ahead of the Load phase. Page_Load itself does no work.
        /// </summary>
        protected override void OnInit(System.EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(Page_Load);
        }
    }

    #region Project Application Next State Batch config class

    /// <summary>
    /// XmlSerializer turns this data holder into the TaskConfig string and back. Each public field
    /// becomes a child element of the same name under a ProjectApplicationNextStateBatchConfig root
    /// element, and the attribute also lets runtime serialization store the object.
    /// </summary>
    [System.Serializable()]
    public class ProjectApplicationNextStateBatchConfig
    {
        /// <summary>
        /// SetFieldValues writes this count into ebNumOfRec as text, and GetFieldValues reads it
        /// back with an int cast, so that control must return a boxed int.
        /// </summary>
        public int nNumOfRecsToCommit = 0;
        /// <summary>
        /// ValidateValues checks these codes. An empty string or a single space counts as not set
        /// and skips the lookup.
        /// </summary>
        public string ApplicationType = string.Empty;
        public string WorkType = string.Empty;
        public string Priority = string.Empty;
    }

    #endregion Project Application Next State Batch config class

    /// <summary>
    /// This class represents the configuration for the data record for the next state batch job
    /// </summary>
    public class ProcessNextStateControlApplet : ContainedVisualApplet, ITaskApplet
    {
        /// <summary>
        /// TaskConfigPageName returns this page file name, and PageUrl appends it to PagePath. For
        /// example, PagePath "Project" gives "Project/ProcessNextStateControl.ascx".
        /// </summary>
        private string m_NextStateConfigPageName = "ProcessNextStateControl.ascx";
        /// <summary>
        /// Working copy of the settings. It starts as a new object with a count of 0 and empty
        /// codes, and is replaced whenever state or TaskConfig supplies one. SetDefaultValues
        /// stores this field in state.
        /// </summary>
        private ProjectApplicationNextStateBatchConfig m_NextStateConfig = new ProjectApplicationNextStateBatchConfig();
        /// <summary>
        /// Holds the UniqueID of the container passed to InitViewEx, or the id passed to the string
        /// overload.
        /// </summary>
        private string m_strCallersUCCID;

        /// <summary>
        /// Result codes for the Alert results of the three lookups: priority 100, work type 200 and
        /// application type 300.
        /// </summary>
        public int m_nInvalidPriority = 100;
        public int m_nInvalidWorkType = 200;
        public int m_nInvalidApplType = 300;

        /// <summary>
        /// Session key for this instance. For example, instance id "A7" gives "A7_SOURCE".
        /// CleanUpStateSettings removes that session entry.
        /// </summary>
        protected string SessionPopupSource
        {
            get { return VContext.InstanceId + "_SOURCE"; }
        }

        protected override string PageUrl
        {
            get { return PagePath + "/" + m_NextStateConfigPageName; }
        }

        #region ITaskApplet Members

        public string TaskConfig
        {
            get
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(ProjectApplicationNextStateBatchConfig));

                StringBuilder sb = new StringBuilder();
                System.IO.StringWriter w = new System.IO.StringWriter(sb);

                // The getter re-reads the object from state on every call, so the XML shows what
                // was last saved by GetFieldValues, SetDefaultValues or the setter. It also
                // replaces the field with that object.
                m_NextStateConfig = (ProjectApplicationNextStateBatchConfig)GetStateValue("ConfigData");
                if (m_NextStateConfig != null)
                {
                    xmlSerializer.Serialize(w, m_NextStateConfig);
                }

                // When state holds nothing, the StringBuilder stays empty and the result is an
                // empty string.
                return sb.ToString();
            }

            set
            {
                XmlSerializer xmlSerializer = new XmlSerializer(typeof(ProjectApplicationNextStateBatchConfig));

                StringReader stringReader = null;
                // An empty string skips deserialization, so whatever object the field already
                // holds (at first the default one) is stored as ConfigData. Other input must match
                // the root and element names of ProjectApplicationNextStateBatchConfig, or
                // Deserialize throws.
                if (value.Length > 0)
                {
                    stringReader = new StringReader(value);
                    m_NextStateConfig = (ProjectApplicationNextStateBatchConfig)xmlSerializer.Deserialize(stringReader);
                }

                // Saving here lets InitialLoad and SetFieldValues find the settings later.
                SaveStateValue("ConfigData", m_NextStateConfig);
            }
        }

        public string TaskConfigPageName
        {
            get
            {
                return m_NextStateConfigPageName;
            }
        }

        #endregion

        #region Inits
                        
        /// <summary>
        /// Cleans up any state settings this applet may have.
        /// </summary>
        protected override void CleanUpStateSettings()
        {
            // Base cleanup runs first. Then this applet's own state entry and its per-instance
            // session key are removed.
            base.CleanUpStateSettings();

            ClearStateValue("ConfigData");

            VContext.Session.Remove(SessionPopupSource);
        }

        #endregion Inits

        #region Event Delegates

        protected override Result SetDefaultValues()
        {
            Result result = Result.Success;

            result = base.SetDefaultValues();

            // Runs after the base defaults. Storing the field here gives a new applet a ConfigData
            // entry even when no XML was supplied, for example a count of 0 and empty codes.
            if (m_NextStateConfig != null)
            {
                // Save the last stored object as the current state object.
                SaveStateValue("ConfigData", m_NextStateConfig);
            }

            return result;
        }

        protected override Result InitialLoad()
        {
            Result returnValue = Result.Success;

            // SetFieldValues reloads the object from state, so the boxes show the stored settings.
            // It is called only while the field is non-null.
            if (m_NextStateConfig != null)
            {
                returnValue = SetFieldValues();
            }

            return returnValue;
        }

        #endregion Event Delegates

        #region InitView

        /// <summary>
        /// This method attaches an Applet to a container, in this case the BatchMaintenance
        /// main window for the batch job configuration layout.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="ucc">The ucc.</param>
        public override Result InitViewEx(object key, UserControlContainer ucc)
        {
            Result result = Result.Success;

            // Let the base applet do everything it has to do first.
            result = base.InitViewEx(key, ucc);

            // Then get the jobname and config from the shared var.
            m_strCallersUCCID = ucc.UniqueID;
            // Only a non-empty string key is treated as the XML configuration; any other key is
            // ignored here. Nothing is applied when base initialization fails.
            if (result.IsSuccess && key != null && key is string && key.ToString().Length > 0)
            {
                TaskConfig = (string)key;
            }

            return result;
        }
        
        /// <summary>
        /// In this overload the configuration comes as its own argument. A non-null sConfig is
        /// applied through TaskConfig, and the id is recorded before the base initialization runs,
        /// so ConfigData is already in state by then. A null sConfig leaves both state and
        /// m_strCallersUCCID unchanged. An empty sConfig stores the current object, as the setter
        /// does.
        /// </summary>
        public Result InitViewEx(object key, String id, String sConfig)
        {
            Result result = Result.Success;

            // Then get the jobname and config from the shared var.
            if (sConfig != null)
            {
                m_strCallersUCCID = id;
                if (result.IsSuccess && sConfig != null)
                {
                    TaskConfig = sConfig;
                }
            }

            if (result.IsSuccess)
            {
                result = base.InitViewEx(key, id);
            }

            return result;
        }

        public Result InitViewEx(object p_Key, String p_Id, String p_sConfig, int taskKey)
        {
            return InitViewEx(p_Key, p_Id, p_sConfig);
        }

        #endregion InitView

        #region FieldValues
            
        /// <summary>
        /// Control validation runs first. Only when it passes are the boxes read and checked;
        /// otherwise an Error with code 200 and no message is returned, and state is left as it
        /// was.
        /// </summary>
        public override Result OnValidate()
        {
            Result result = Result.Success;

            // Validate the page first
            if (ValidatePageControls())
            {
                result = GetFieldValues();

            }
            else
            {
                result = new Result(this, 200, ResultSeverity.Error, "");
            }

            return result;
        }

        /// <summary>
        /// Looks up the code through a component created by type name. A null, empty or
        /// single-space code succeeds without a lookup. A load that succeeds but finds no row
        /// becomes an Alert with code m_nInvalidApplType and the localized "InvalidApplType" text.
        /// A failed load result is returned as it is, and a null component leaves Success.
        /// </summary>
        private Result ValidateApplicationType(ProjectApplicationNextStateBatchConfig dataValues)
        {
            Result returnValue = Result.Success;

            // validate application type
            if (dataValues.ApplicationType != null &&
                dataValues.ApplicationType.Length > 0 &&
                dataValues.ApplicationType.CompareTo(" ") != 0)
            {
                IApplicationType applType = (IApplicationType)ServerApplication.NewComponent("Welririx.CDR.Project.ApplicationType", null, CurrentUser);
                if (applType != null)
                {
                    applType.ApplicationType = dataValues.ApplicationType;
                    returnValue = applType.LoadByID();

                    if (returnValue.IsSuccess && returnValue.IsNoDataFound)
                    {
                        string sMessage = "";
                        LoadLocalString(ref sMessage, "InvalidApplType");
                        returnValue = new Result(m_nInvalidApplType, ResultSeverity.Alert, sMessage);
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Follows the same pattern as ValidateApplicationType, but sets Code and calls Load. An
        /// unknown work type gives code m_nInvalidWorkType (200) with the "InvalidWorkType" text.
        /// </summary>
        private Result ValidateWorkType(ProjectApplicationNextStateBatchConfig dataValues)
        {
            Result returnValue = Result.Success;

            // validate work type
            if (dataValues.WorkType != null &&
                dataValues.WorkType.Length > 0 &&
                dataValues.WorkType.CompareTo(" ") != 0)
            {
                IWorkType workType = (IWorkType)ServerApplication.NewComponent("Welririx.CDR.Project.WorkType", null, CurrentUser);
                if (workType != null)
                {
                    workType.Code = dataValues.WorkType;
                    returnValue = workType.Load();

                    if (returnValue.IsSuccess && returnValue.IsNoDataFound)
                    {
                        string sMessage = "";
                        LoadLocalString(ref sMessage, "InvalidWorkType");
                        returnValue = new Result(m_nInvalidWorkType, ResultSeverity.Alert, sMessage);
                    }
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Follows the same pattern again, with code m_nInvalidPriority (100). For example,
        /// Priority " " skips the lookup, while "  " (two spaces) is looked up.
        /// </summary>
        private Result ValidatePriority(ProjectApplicationNextStateBatchConfig dataValues)
        {
            Result returnValue = Result.Success;

            // validate Priority
            if (dataValues.Priority != null &&
                dataValues.Priority.Length > 0 &&
                dataValues.Priority.CompareTo(" ") != 0)
            {
                IPriority priority = (IPriority)ServerApplication.NewComponent("Welririx.CDR.Project.Priority", null, CurrentUser);
                if (priority != null)
                {
                    priority.Code = dataValues.Priority;
                    returnValue = priority.Load();

                    if (returnValue.IsSuccess && returnValue.IsNoDataFound)
                    {
                        string sMessage = "";
                        LoadLocalString(ref sMessage, "InvalidPriority");
                        returnValue = new Result(m_nInvalidPriority, ResultSeverity.Alert, sMessage);
                    }
                }
            }

            return returnValue;
        }

        private Result ValidateValues(ProjectApplicationNextStateBatchConfig dataValues)
        {
            Result result = Result.Success;

            // The checks run in a fixed order, and each later one runs only while the result is
            // still successful. For example, if the work type check fails, the priority is never
            // looked up.
            result = ValidateApplicationType(dataValues);
            if (result.IsSuccess)
            {
                result += ValidateWorkType(dataValues);
            }
            if (result.IsSuccess)
            {
                result += ValidatePriority(dataValues);
            }

            return result;
        }

        /// <summary>
        /// This function collects the fields of this page, combines it into
        /// a config string to be processed by the calling applet.
        /// </summary>
        /// <returns></returns>
        private Result GetFieldValues()
        {
            Result returnValue = Result.Success;

            // Starts from the object in state, not from the field. A missing ConfigData entry
            // means no box is read and Success is returned.
            m_NextStateConfig = (ProjectApplicationNextStateBatchConfig)GetStateValue("ConfigData");

            if (m_NextStateConfig != null)
            {
                // Then set save the data for each control of the user config ASPX page.
                m_NextStateConfig.ApplicationType = GetControlValue(GetDecoratedName("ebApplType")).ToString();
                m_NextStateConfig.WorkType = GetControlValue(GetDecoratedName("ebWorkType")).ToString();
                m_NextStateConfig.Priority = GetControlValue(GetDecoratedName("ebPriority")).ToString();
                // The cast requires ebNumOfRec to yield a boxed int; any other value type makes
                // this line throw.
                m_NextStateConfig.nNumOfRecsToCommit = (int)GetControlValue(GetDecoratedName("ebNumOfRec"));

                // now validate the data before saving the state.
                returnValue = ValidateValues(m_NextStateConfig);
                // State is overwritten only when every lookup succeeds, so a failed check leaves
                // the stored settings unchanged.
                if (returnValue.IsSuccess)
                {
                    // save the state:
                    SaveStateValue("ConfigData", m_NextStateConfig);
                }
            }

            return returnValue;
        }

        /// <summary>
        /// This function fills the fields of this page, from a config string.
        /// Used when InitView is called from the calling applet.
        /// </summary>
        /// <returns></returns>
        private Result SetFieldValues()
        {
            Result returnValue = Result.Success;

            // Reads state rather than using the field, so the boxes show what TaskConfig or
            // GetFieldValues last saved. The count is written as text; for example, 50 becomes
            // "50".
            m_NextStateConfig = (ProjectApplicationNextStateBatchConfig)GetStateValue("ConfigData");

            // Then set up the data for each control of the user config ASPX page.
            if (m_NextStateConfig != null)
            {
                SetControlValue("ebApplType", m_NextStateConfig.ApplicationType);
                SetControlValue("ebWorkType", m_NextStateConfig.WorkType);
                SetControlValue("ebPriority", m_NextStateConfig.Priority);
                SetControlValue("ebNumOfRec", m_NextStateConfig.nNumOfRecsToCommit.ToString());
            }

            return returnValue;
        }

        #endregion FieldValues
    }
}
