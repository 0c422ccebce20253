namespace Welririx.CDR.Project
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;


    /// <summary>
    ///		Summary description for ProjectInformationViewerSwap.
    /// </summary>
    public class ProjectInformationViewerSwap : System.Web.UI.UserControl
    {
		/// <summary>
		/// TextBox control with the application type information
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebApplicationType;
        
		/// <summary>
		/// User control container variable to hold a user control
		/// </summary>
		protected Welririx.UI.Web.Controls.UserControlContainer uccAddress;
        
		/// <summary>
		/// Button for sop document management applet
		/// </summary>
        protected Welririx.UI.Web.Controls.Button btnSOP;
        
		/// <summary>
		/// Building Workbench Tab Pane Control
		/// </summary>
		protected Welririx.UI.Web.Controls.TabPane tpApplInfo;
        
		/// <summary>
		/// Map Control to display application address on map
		/// </summary>
		protected Welririx.UI.Web.Controls.MapDrawer mdAddressGIS;

        protected Welririx.UI.Web.Controls.TabPage tpgApplCDR;
        
        /// <summary>
        /// Primary Contact Name 
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebPrimaryAppl;
        
        /// <summary>
        /// Primary Contact Name 
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox ebPrimaryApplLastName;
        
        /// <summary>
        /// GroupBox for Project Browser Information swap.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupBox GBInformation;
        
        /// <summary>
        /// No server-side work is done on load; all controls are bound by the framework.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code
        /// <summary>
        /// Initialise load events
        /// </summary>
        /// <param name="e">EventArgs <see cref="System.EventArgs"></param>
        protected override void OnInit(EventArgs e)
        {
            // Load is wired first, then the base init runs.
            InitializeComponent();

            base.OnInit(e);
        }
		
        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion

    }
}
