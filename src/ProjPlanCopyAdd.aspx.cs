using System;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Page shell for adding plan copies; its controls are bound by the page markup and the
	/// framework.
	/// </summary>
	public class ProjPlanCopyAdd : Welririx.UI.Web.Controls.Page
	{
		protected NavigationBar nbPlanCopyEdit;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.Button button3;
		protected EditBox ebLocation;
		protected DropDownItem ddiCheckedIn;
		protected DropDownItem ddiReviewer;
		protected DropDownItem ddiApplicant;
		protected DropDownItem ddiOutsource;
		protected EditBox ebCopyId;
		protected GridColumn gcPlanCopyId;
		protected GroupBox GroupBox1;
		protected EditBox ebVersion;
		protected EditBox ebType;
		protected EditBox ebNumCopies;

		private void Page_Load(object sender, EventArgs e)
		{
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// Designer wiring runs before the base init so Page_Load is attached in time.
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

		/// <summary>
		/// Not wired in InitializeComponent, so it runs only if the markup binds it.
		/// </summary>
		private void ebLocDate_TextChanged(object sender, System.EventArgs e)
		{
		}
	}
}
