using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.Application;
using Welririx.Search;

namespace Welririx.CDR.Project
{
	/// <summary>
	///		Summary description for ProjConditionTypePopup.
	/// </summary>
	public abstract class ProjConditionTypePopup : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.EditBox ebConditionType;
		/// <summary>
		/// Read by the popup applet through its decorated name to decide whether to apply the
		/// effective-date filter.
		/// </summary>
		protected Welririx.UI.Web.Controls.CheckBox cbEffectiveOnly;
		protected Welririx.UI.Web.Controls.EditBox ebDesc;
		protected Welririx.UI.Web.Controls.SearchGridLayout SearchGridLayout1;
		protected Welririx.UI.Web.Controls.Grid gdSearch;
	#region Web form design generated code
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
