namespace Welririx.CDR.Project
{
	using System;
	using System.ComponentModel;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;

	/// <summary>
	/// Billing page listing fee transactions in a grid; data comes through markup binding.
	/// </summary>
	public class ProjectViewTransactionBilling : Page
	{
        /// <summary>
        /// Navigation Bar to house the buttons for this applet
        /// </summary>
        protected Welririx.UI.Web.Controls.NavigationBar nbBldgWorkBenchEdit;
        
        /// <summary>
        /// Grid listing the fee transactions of the project.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid gFeeTransactions;
        
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        
		private void Page_Load(object sender, System.EventArgs e)
		{}

		#region Web Form Designer generated code
        /// <summary>
        /// Initialise load events
        /// </summary>
        /// <param name="e">EventArgs <see cref="System.EventArgs"></param>
        protected override void OnInit(EventArgs e)
        {
            // Load is wired before the base init runs.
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
