using System.Web;
using System.Web.UI;
using Welririx.Core;

namespace Welririx.CDR.Project
{
    /// <summary>Displays application detail 1 and 2 information</summary>
	public class  ProjApplicationViewerDetail : Welririx.UI.Web.Controls.InfoViewerPage
	{
		protected Welririx.UI.Web.Controls.NavigationBar nbDetail;
		protected Welririx.UI.Web.Controls.TabPane tpApplicationDetail;

        #region "Web Forms Designer Generated Code"

        private void Page_Load(object sender, System.EventArgs e)
        {
        }
        
        protected override void OnInit(System.EventArgs e)
        {
            //
            // CODEGEN: This call is required by the ASP.NET Web Form Designer.
            //
            InitializeComponent();
            // InitializeComponent runs before base.OnInit so the Load handler is attached before
            // the base page initialises.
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
