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
	///	    Code behind module for ProjValuation.aspx
	/// </summary>
	public class ProjValuation : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.NavigationBar NBProjValuation;
		protected Welririx.UI.Web.Controls.EditBox EBUseGroup;
		protected Welririx.UI.Web.Controls.EditBox EBConstructionType;
		protected Welririx.UI.Web.Controls.EditBox EBMultiplier;
		protected Welririx.UI.Web.Controls.EditBox EBCalculatedValuation;
		protected Welririx.UI.Web.Controls.EditBox ebDescription;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLComments1;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox5;
		protected Welririx.UI.Web.Controls.EditBox EBProjectArea;
		protected Welririx.UI.Web.Controls.EditBox ebActualValuation;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.EditBox EBBuildingArea;

		private void Page_Load(object sender, System.EventArgs e)
		{

			// Overwrites the title set in InitializeComponent, so "ProjectApplicationApplet" is
			// what is shown after load.
			this.HeaderTitle = "ProjectApplicationApplet";

		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs first so its title and Load handler are set before base.OnInit.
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
			this.HeaderTitle = "BuildingApplicationApplet";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
