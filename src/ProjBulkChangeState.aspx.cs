/*
 * Code-behind for a page that declares the controls used to change an application's state: a state
 * drop-down, a reason edit box, a comments control for the status log, a button and a navigation
 * bar. It holds no server-side logic of its own, since OnInit only sets the page ID and wires the
 * empty Page_Load handler.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.UI.Security;
using Welririx.Utility.Configuration;
using Welririx.Utility.Log;
using Welririx.Core.Data;
using Welririx.Data.DBConnectionManager;
using Welririx.Utility.Exceptions;
using Welririx.Common.Report;
using Welririx.Common.BIReport;
using Welririx.CDR.Project;

namespace Welririx.CDR.Project
{
	public class ProjBulkChangeState : System.Web.UI.Page
	{
		
		protected Welririx.UI.Web.Controls.HTMLComments HTMLStatusLogComments;
        protected Welririx.UI.Web.Controls.DropDownBox ddbApplicationState;
        protected System.Web.UI.WebControls.Label Label1;
        protected Welririx.UI.Web.Controls.EditBox ebStateReason;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.NavigationBar nbProjBulkChangeState;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox3;
    
        /// <summary>
        /// Empty, so loading the page sets no control values; it runs only because
        /// InitializeComponent attaches it to the Load event.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
            
        }

        #region Web Form Designer generated code
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs first so the page ID and the Load handler are in place
            // before base initialization raises Init.
            base.OnInit(e);
        }

        /// <summary>
        ///		Required method for Designer support - do not modify
        ///		the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {    
			this.ID = "ProjBulkChangeState";
            this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
		
	}
}
