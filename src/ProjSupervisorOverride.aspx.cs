using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.ControlBlocks;
using Welririx.Core.Structure;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.CDR.Project;

namespace Welririx.CDR.Project
{
	/// <summary>
	///	    Code behind module for ProjSupervisorOverride.aspx
	/// </summary>
	public class ProjSupervisorOverride : Welririx.UI.Web.Controls.Page
	{
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Wires the handler and header title before base.OnInit; the page logic lives in
		/// ProjSupervisorOverrideApplet.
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
			this.HeaderTitle = "Primary Applicant Confirmation";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
