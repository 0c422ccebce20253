/*
 * Code-behind for a page titled "Change Site/Property" that declares its server controls but adds
 * no behaviour of its own; initialization only sets the header title and wires an empty Load
 * handler.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.CDR;
using Welririx.CDR.Common;
using Welririx.UI.Web.Controls;
using Welririx.CDR.Controller;

namespace Welririx.CDR.Project
{
	public class ProjChangeSiteProperty : Welririx.UI.Web.Controls.Page
	{
		/// <summary>
		/// These protected fields are filled by ASP.NET from controls with matching IDs in the page
		/// markup, so renaming one needs the same change there.
		/// </summary>
		protected Welririx.UI.Web.Controls.UserControlContainer UserControlContainer1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.Button button1;
		protected Welririx.UI.Web.Controls.EditBox APTypeEditBox;
		protected Welririx.UI.Web.Controls.UCCBindOverride uccProjAddrBindOverride;
		protected Welririx.UI.Web.Controls.Grid gAddressesGrid;
		protected Welririx.UI.Web.Controls.GroupBox gbAddress;
		protected Welririx.UI.Web.Controls.Grid gParcelsGrid;
		protected Welririx.UI.Web.Controls.DropDownBox ddbSiteType;
		protected Welririx.UI.Web.Controls.UserControlContainer ctlInfo;
		protected Welririx.UI.Web.Controls.Grid grAssocProp;
		protected Welririx.UI.Web.Controls.Button btFill;
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar1;

	
		/// <summary>
		/// Runs on every request through the handler added in InitializeComponent, but does
		/// nothing.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs first, so the header title and Load handler are set before
			// the base page's own initialization.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			base.HeaderTitle = "Change Site/Property";
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
