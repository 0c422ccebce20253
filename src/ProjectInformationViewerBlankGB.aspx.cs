namespace Welririx.CDR.Project
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;


    /// <summary>
    ///		Summary description for ProjectInformationViewerBlankGB.
    /// </summary>
    public class ProjectInformationViewerBlankGB : System.Web.UI.UserControl
    {
        /// <summary>
        /// Display a message to the user that they do not have access to 
        /// the modules that were hosted here.
        /// </summary>
        protected Welririx.UI.Web.Controls.Label labelNoAccess;
        
        /// <summary>
        /// Group box container for this user control to display the users modules.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupBox GBInformation;
        
        /// <summary>
        /// <see cref="Page_Load">Page_Load</see>
        /// </summary>
        /// <param name="sender">object. <see cref="System.ComponentModel.Component.Site"></param>
        /// <param name="e">EventArgs. <see cref="System.EventArgs"></param>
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
            // Load is wired before the base init runs, so Page_Load is already attached when the
            // event fires.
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
