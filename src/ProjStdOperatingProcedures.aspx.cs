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
	///	    Code behind module for ProjStdOperatingProcedures.aspx
	/// </summary>
	public class ProjStdOperatingProcedures : Welririx.UI.Web.Controls.Page
	{
		public Welririx.UI.Web.Controls.NavigationBar NavigationBar1;
		public Welririx.UI.Web.Controls.SubProcessBox spbStdOpProc;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// The header title is set in InitializeComponent, which runs before base.OnInit, so it is
		/// in place before the page loads.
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
			this.HeaderTitle = "Project Application Summary";
			this.Load += new System.EventHandler(this.Page_Load);
			
		}
		#endregion
	}
}
