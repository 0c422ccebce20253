namespace Welririx.CDR.Project
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;

	/// <summary>
	/// Applet to show search results
	/// </summary>
    public abstract class ProjAPInfoExternal : System.Web.UI.UserControl
	{
        /// <summary>
        /// Grid control placed inside of this custom user control
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid gProjAPInfoExternal;
        
		/// <summary>
		/// Grid column holding the address key of each search result row.
		/// </summary>
		protected Welririx.UI.Web.Controls.GridColumn gcAddrKey;

		private void Page_Load(object sender, System.EventArgs e)
		{}

		#region Web Form Designer generated code
        /// <summary>
        /// Initialise load events
        /// </summary>
        /// <param name="e">EventArgs <see cref="System.EventArgs"></param>
        protected override void OnInit(EventArgs e)
        {
            // Load is wired before the base init runs so Page_Load is attached.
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
