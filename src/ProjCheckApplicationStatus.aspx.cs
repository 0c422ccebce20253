/*
 * Declares the controls for a page that shows one application's number, type, status, process
 * state, comments and a grid of status items, with a show-all check box and a refresh button. The
 * class itself puts no values into any of them.
 */
using System;
using System.Web;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
    /// <summary>
    /// Page showing the status of an application
    /// </summary>
    public class ProjCheckApplicationStatus : Welririx.UI.Web.Controls.Page
    {
        /// <summary>
        /// The protected fields are matched to the markup's controls by ID, so a field renamed
        /// without its control stays null.
        /// </summary>
        protected Welririx.UI.Web.Controls.NavigationBar nbProjCheckApplStatus;
        protected Welririx.UI.Web.Controls.EditBox ebAPNo;
        protected Welririx.UI.Web.Controls.EditBox ebApplicationType;
        protected Welririx.UI.Web.Controls.EditBox ebApplTypeDesc;
        protected Welririx.UI.Web.Controls.GridColumn gcTitle;
        protected Welririx.UI.Web.Controls.GridColumn gcItemDescription;
        protected Welririx.UI.Web.Controls.GridColumn gcItemStatus;
        protected Welririx.UI.Web.Controls.Grid gApplStatus;
        protected Welririx.UI.Web.Controls.GridColumn gcType;
        protected Welririx.UI.Web.Controls.GridColumn gcKey;
        protected Welririx.UI.Web.Controls.EditBox ebStatus;
        protected Welririx.UI.Web.Controls.EditBox ebProcessState;
        protected Welririx.UI.Web.Controls.HTMLComments hcComments;
        protected Welririx.UI.Web.Controls.CheckBox cbShowAll;
        protected Welririx.UI.Web.Controls.GridColumn gcStatus;
        protected Welririx.UI.Web.Controls.GroupBox gbStatus;
        protected Welririx.UI.Web.Controls.Button btRefresh;
        protected Welririx.UI.Web.Controls.GroupBox gbApInfo;

        /// <summary>
        /// Empty: nothing is set or loaded during Load.
        /// </summary>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #region Web Form Designer generated code
        /// <summary>
        /// OnInit
        /// </summary>
        /// <param name="e">EventArgs</param>
        protected override void OnInit(EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP+ Designer.
            //
            InitializeComponent();

            // InitializeComponent runs first, so the Load handler is attached before the base
            // initialization.
            base.OnInit(e);
        }
		
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(this.Page_Load);

        }
        #endregion
    }
}
