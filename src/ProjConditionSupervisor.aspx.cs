using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.UI.Web.Events;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

using Welririx.Core;
using Welririx.Core.Data;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Summary description for ProjConditionSupervisor.
	/// </summary>
	public class ProjConditionSupervisor : Welririx.UI.Web.Controls.Page
	{
		protected Welririx.UI.Web.Controls.GroupBox gbConditionSupervisor;
		protected Welririx.UI.Web.Controls.NavigationBar nbConditionSupervisor;
		protected Welririx.UI.Web.Controls.EditBox ebUserName;
		/// <summary>
		/// Controls declared here for the supervisor sign-in page; no logic runs in this
		/// code-behind.
		/// </summary>
		protected Welririx.UI.Web.Controls.EditBox ebPassword;

	#region Web Form Designer generated code
	private void Page_Load(object sender, System.EventArgs e)
	{
	}
	override protected void OnInit(EventArgs e)
	{
		//
		// CODEGEN: This call is required by the ASP.NET Web Form Designer.
		//
		InitializeComponent();
		// InitializeComponent must run before base.OnInit so the Load handler is wired in time.
		base.OnInit(e);
	}
		
	/// <summary>
	/// Required method for Designer support - do not modify
	/// the contents of this method with the code editor.
	/// </summary>
	private void InitializeComponent()
	{    
		this.ID = "ProjConditionSupervisor";
		this.Load += new System.EventHandler(this.Page_Load);

	}
	#endregion
	}
}
