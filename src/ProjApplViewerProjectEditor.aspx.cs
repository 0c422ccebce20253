namespace Welririx.CDR.Project
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;

	/// <summary>
	/// Editor page for the project application. The applet name is assigned both in OnInit and in
	/// InitializeComponent.
	/// </summary>
	public class ProjApplViewerProjectEditor : Welririx.UI.Web.Controls.Page
	{
		protected GroupBox GroupBox1;
		protected NavigationBar NavigationBar1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.Button button3;
		protected EditBox ebAppNo;
		protected GroupBox GroupBox2;
		protected HTMLComments HTMLComments1;

		/// <summary>
		/// Attached to Load in InitializeComponent. It has no body.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected override void OnInit(EventArgs e) 
		{ 
			// Do not remove this. Will set the applet name property for
			// this page if the page's default constructor was used.
			base.Applet = "Welririx.CDR.Project.ProjApplicationViewerApplet";
			// InitializeComponent assigns the applet name again and attaches Load. Both happen
			// before base.OnInit.
			InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent()
		{
			// Do not remove this. Will set the applet name property for
			// this page if the page's default constructor was used.
			base.Applet = "Welririx.CDR.Project.ProjApplicationViewerApplet";

			this.Load += new System.EventHandler(this.Page_Load);

		}
	}
}
