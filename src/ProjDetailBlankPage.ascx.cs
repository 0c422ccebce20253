using System;
using System.ComponentModel;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using System.Web;
using System.Web.UI.WebControls;
using Welririx.Core;
namespace Welririx.CDR.Project 
{
	/// <summary>
	///		Summary description for ProjDetailBlankPage.
	/// </summary>
	public class ProjDetailBlankPage : System.Web.UI.UserControl
	{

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
		// Empty placeholder; the only wiring is the Load handler.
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
