using System;
using System.ComponentModel;

using Welririx.UI.Web.Controls;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web;
using Welririx.Address;
using Welririx.Address.Type;
using Welririx.Core.Presentation;
using Welririx.Core;
using Welririx.License.Presentation;
using Welririx.License;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Project 
{ 
	/// <summary> 
	/// Summary description for ProjectApplicationApplet. 
	/// </summary> 

	public class ProjContractorLicenseGrid : Welririx.UI.Web.Controls.Page 
	{ 
		protected Welririx.UI.Web.Controls.EditBox ebApNumber;
		protected Welririx.UI.Web.Controls.Grid GDProjContractorLicenseGrid0;
		protected Welririx.UI.Web.Controls.NavigationBar NBProjContractorLicenseGrid;
	#region Web Form Designer generated code
		private void Page_Load(object sender, System.EventArgs e)
		{ 
			// Page_Load runs after InitializeComponent, so this title replaces the one set there.
			HeaderTitle = "Change Associated Licenses";
		} 

		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent must run before base.OnInit so the Load handler is wired in
			// time.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			HeaderTitle = "ProjectApplicationApplet";
			this.Load += new System.EventHandler(this.Page_Load);
		}
	#endregion
	}
}
