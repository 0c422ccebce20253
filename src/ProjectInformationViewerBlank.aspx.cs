namespace Welririx.CDR.Project
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;


    /// <summary>
    ///		Summary description for ProjectInformationViewerBlank.
    /// </summary>
    public class ProjectInformationViewerBlank : System.Web.UI.UserControl
    {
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
            // The handler is attached before the base init runs so the Load event reaches
            // Page_Load.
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
