using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Security.Authentication;
using Welririx.UI.Web;
using Welririx.UI.Web.Applets;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Project{
	/// <summary>
	/// Summary description for ProjApplicationDeleteConfirm.
	/// </summary>	
	public class ProjApplicationDeleteConfirm : Welririx.UI.Web.Controls.Page
	{
		protected NavigationBar NavigationBar1;
		protected GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.TextButton tbProjDeleteConfirm;

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent must run before base.OnInit so the Load handler is wired before
			// the base init.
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

		/// <summary>
		/// The confirmation text and button come from markup; there is no load logic.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			
		}
	}
}
