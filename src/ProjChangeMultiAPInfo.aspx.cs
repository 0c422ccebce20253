/*
 * Code-behind for a page that declares edit boxes, buttons, group boxes, a navigation bar and one
 * HTML comments control for the designer to bind. It holds no behaviour of its own: Page_Load and
 * Page_Unload have empty bodies, and InitializeComponent only sets the page ID and attaches
 * Page_Load to the Load event. Beyond the protected fields, the only member reachable from outside
 * is CtrlDescOfWork, which hands out the HTMLDescOfWork control.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.SessionState;


using Welririx.Core;
using Welririx.Core.Web;
using Welririx.CDR.Code;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Resources;

namespace Welririx.CDR.Project
{
	public class ProjChangeMultiAPInfo : Welririx.UI.Web.Controls.Page
	{
		#region Web Form Designer generated code
		protected Welririx.UI.Web.Controls.EditBox WorkTypeEditBox;
		protected Welririx.UI.Web.Controls.EditBox OccupancyTypeEditBox;
		protected Welririx.UI.Web.Controls.EditBox SquareFtEditBox;
		protected Welririx.UI.Web.Controls.EditBox APNameEditBox;
		protected Welririx.UI.Web.Controls.EditBox PriorityEditBox;
		protected Welririx.UI.Web.Controls.EditBox NoOfProjEditBox;
		protected Welririx.UI.Web.Controls.EditBox NoOfPgEditBox;
		protected Welririx.UI.Web.Controls.EditBox DeclaredValEditBox;
		protected Welririx.UI.Web.Controls.EditBox ProjectNoEditBox;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.Button button2;
		protected Welririx.UI.Web.Controls.Button btHome;
		protected Welririx.UI.Web.Controls.Button button3;
		protected Welririx.UI.Web.Controls.Button button4;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLDescOfWork;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox3;
		protected Welririx.UI.Web.Controls.EditBox ebCalculatedVal;
		protected Welririx.UI.Web.Controls.Button button5;
		protected Welririx.UI.Web.Controls.NavigationBar nbProjApplicationEdit;
		protected Welririx.UI.Web.Controls.EditBox PhaseNameEditBox;
		protected Welririx.UI.Web.Controls.EditBox PhaseNumberEditBox;
		protected Welririx.UI.Web.Controls.EditBox SubdivisionEditBox;
		protected Welririx.UI.Web.Controls.EditBox UnitOfMeasureEditBox;
		protected Welririx.UI.Web.Controls.EditBox SizeDescriptionEditBox;
		protected Welririx.UI.Web.Controls.EditBox ProposedStartEditBox;
		protected Welririx.UI.Web.Controls.EditBox ProposedStopEditBox;
		protected Welririx.UI.Web.Controls.EditBox APTypeEditBox;

		/// <summary>
		/// Public read-only access to HTMLDescOfWork, so code outside the page can reach that
		/// control directly.
		/// </summary>
		public Welririx.UI.Web.Controls.HTMLComments CtrlDescOfWork{get{return HTMLDescOfWork;}}

		private void Page_Load(object sender, System.EventArgs e)
		{
		}
		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the page ID and the Load handler are set
		/// before the base page initializes.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
            this.ID = "ProjApplicationEdit";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		private void Page_Unload(object sender, System.EventArgs e)
		{

		}
		#endregion

	}
}
