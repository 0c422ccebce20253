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
using Welririx.Search;
using Welririx.CDR.Project;

namespace Welririx.CDR.Project
{
	/// <summary>
	///	    Code behind module for ProjStatusCodeAppPopupWApType.ascx
	/// </summary>
	public abstract class ProjStatusCodeAppPopupWApType : System.Web.UI.UserControl
	{
		/// <summary>
		/// Field names match the markup ids; the applet reads values by id, e.g. "ebStatusCode".
		/// </summary>
		protected Welririx.UI.Web.Controls.Grid gdSearch;
		protected Welririx.UI.Web.Controls.EditBox ebStatusCode;
		protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
		protected Welririx.UI.Web.Controls.SearchGridLayout cvDiv;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit so the Load handler is wired before the
		/// control's load phase.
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
            this.Load += new System.EventHandler(this.Page_Load);			
		}
		#endregion
	}
}
