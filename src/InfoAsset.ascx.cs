namespace Welririx.CDR.Project
{
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Query;

    public class InfoAsset : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.AssetControl AssetControl1;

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
        /// Load is wired before base.OnInit, so the empty Page_Load is attached before the
        /// control's load phase fires.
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
}
