/*
 * Code-behind for the search user control whose fields (an AP number range, type, work type,
 * occupancy type and priority boxes) and results grid gdSearch back the bulk state change search.
 * ProjBulkStateChangeSearchApplet loads this control by its .ascx path and later reads the grid's
 * selected rows through a control key ending in "gdSearch", so renaming that grid breaks the key
 * lookup. Page_Load is empty, and OnInit only attaches it.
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
    /// <summary>
    /// Abstract with a protected constructor, so it can only be instantiated through a derived
    /// type, such as the class ASP.NET builds from the .ascx markup.
    /// </summary>
    public abstract class ProjBulkStateChangeSearch : System.Web.UI.UserControl
    {
        protected Welririx.UI.Web.Controls.NavigationBar nbProjBulkStatusChange;
        protected Welririx.UI.Web.Controls.SearchRange srAPNo;
        protected Welririx.UI.Web.Controls.EditBox ebApplType;
        protected Welririx.UI.Web.Controls.EditBox ebWorkType;
        protected Welririx.UI.Web.Controls.EditBox ebOccupancyType;
        protected Welririx.UI.Web.Controls.EditBox ebPriority;
        protected Welririx.UI.Web.Controls.MenuCommand mcChangeAPState;
        protected Welririx.UI.Web.Controls.MenuCommand mcChangeAPStatus;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.SearchGridLayout RG;
        protected Welririx.UI.Web.Controls.Grid gdSearch;

        protected ProjBulkStateChangeSearch()
        {
        }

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
