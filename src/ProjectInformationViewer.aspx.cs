namespace Welririx.CDR.Project
{
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;
    using Welririx.UI.Web.Controls;
    using Welririx.Core;
    using Welririx.UI.Web;
    
    /// <summary>
    ///		Summary description for ProjectInformationViewerSearch.
    /// </summary>
    public class ProjectInformationViewerSearch : InfoViewerPage
    {
        /// <summary>
        /// Label used to display the address
        /// </summary>
        protected Welririx.UI.Web.Controls.Label lblAddress;
        
        /// <summary>
        /// Shared user control used to display Application Information Applet
        /// </summary>
        protected Welririx.UI.Web.Controls.UserControlContainer UserControlContainer2;
        
        /// <summary>
        /// Edit Box for the application number.
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox EBApplicationNumber;
        
        /// <summary>
        /// Container variable used to access user controls placed inside the Navigation bar
        /// </summary>
        protected Welririx.UI.Web.Controls.UserControlContainer uccInformationSwap;
        
        /// <summary>
        /// Server side Navigation Bar control. Used to display buttons
        /// </summary>
        protected Welririx.UI.Web.Controls.NavigationBar NBApplicationInformationViewer;
        
        /// <summary>
        /// Edit Box for the phase name
        /// </summary>
        protected Welririx.UI.Web.Controls.EditBox EBPhaseName;
        
        /// <summary>
        /// Group Box that contains the search fields.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupBox GBSearch;
   
        /// <summary>
        /// Nothing to do on load; the InfoViewerPage base and the markup drive this page.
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
            // Load is wired before base.OnInit runs so that Page_Load is attached for the first
            // request.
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
