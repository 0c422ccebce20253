namespace Welririx.CDR.Project
{
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using System.Web.UI.HtmlControls;

    using Welririx.UI.Web.Controls;
	
	/// <summary>
	/// grProjectBuild must match the grid's ID in the .ascx for the field to bind.
	/// </summary>
	public class ProjApplViewerTabBuildApp : System.Web.UI.UserControl
	{
        protected Grid grProjectBuild;

        private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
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
