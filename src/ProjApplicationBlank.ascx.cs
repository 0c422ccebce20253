namespace Welririx.CDR.Project{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

	/// <summary>
	///		Summary description for ProjApplicationBlank.
	/// </summary>
	public class ProjApplicationBlank : System.Web.UI.UserControl
	{
		private void Page_Load(object sender, System.EventArgs e)
		{			
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{			
			InitializeComponent();
			// InitializeComponent must run before base.OnInit so view state is off and Load is
			// wired before the base init.
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    			
			this.EnableViewState = false;
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
