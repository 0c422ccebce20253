namespace Welririx.CDR.Project
{
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    using Welririx.UI.Web.Controls;
	
	/// <summary>
	///		Summary description for ProjApplViewerTabActivities.
	/// </summary>
	public class ProjApplViewerTabActivities : System.Web.UI.UserControl
	{
        /// <summary>
        /// These field names must match control IDs in the .ascx, or the fields stay null at
        /// runtime.
        /// </summary>
        protected Grid gReviews;
        protected Grid gInspections;
        protected GridColumn gcCondTypeKey;
        protected Grid gConditions;

        private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Only the Load handler is wired; the grids bind through markup or their applet.
		/// </summary>
		override protected void OnInit(EventArgs e)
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
