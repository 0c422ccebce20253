namespace Welririx.CDR.Project
{
    using System;
    using System.Web;
    using System.Web.UI.WebControls;

    /// <summary>
    /// This class serves as the user custom control for the ProjApplicationViewer header
    /// </summary>
    public class ProjApplicationViewerHeaderNo : System.Web.UI.UserControl
    {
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
        /// Load is wired in OnInit so Page_Load is attached before the control's load phase fires;
        /// ebLocation_TextChanged is declared here but the code shown never wires it up.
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

        /// <summary>
        /// Handles the TextChanged event of the ebLocation control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        protected void ebLocation_TextChanged(object sender, System.EventArgs e)
        {
        }
    }
}
