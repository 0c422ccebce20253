using System;
using System.ComponentModel;
using Welririx.Core; 
using Welririx.UI.Web; 
using Welririx.UI.Web.Controls; 
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// ProjectPrimarySite
	/// </summary>
	public class ProjectPrimarySite: Page
	{
      /// <summary>
      /// Fields are bound by name to controls in the matching .aspx markup; renaming either side
      /// breaks the binding.
      /// </summary>
      protected Welririx.UI.Web.Controls.DropDownBox ddbSiteType;
      protected Welririx.UI.Web.Controls.UserControlContainer ctlInfo;
      protected Welririx.UI.Web.Controls.Button btnStartInfo;
      protected Welririx.UI.Web.Controls.MapDrawer mdAddressGIS;
      protected Welririx.UI.Web.Controls.Button next;
      protected Welririx.UI.Web.Controls.NavigationBar Navigationbar1;
      protected Welririx.UI.Web.Controls.EditBox APTypeEditBox;
      protected Welririx.UI.Web.Controls.Button btFill;
      protected Welririx.UI.Web.Controls.Grid grAssocProp;
      protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
      protected Welririx.UI.Web.Controls.EditBox ebPlanNumber;
      protected Welririx.UI.Web.Controls.GroupBox GroupBox1;

		/// <summary>
		/// Empty; values for these controls are set by the applet that owns the page.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so the Load handler is attached first.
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
