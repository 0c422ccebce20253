/*
 * Declares the model home swap control's tab pages, edit boxes and base model group box as
 * protected fields, which ASP.NET binds from markup by matching ID. It subscribes an empty
 * Page_Load to Load from OnInit. No field is read or written in this class, so what the control
 * shows comes from its markup or from other code that reaches these controls.
 */
namespace Welririx.CDR.Project
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;
	using Welririx.Common;
	using Welririx.CDR.Common;
	using Welririx.UI;
	using Welririx.Presentation;
	using Welririx.DataAccess;
	using Welririx.DataAccess.Queries;
	using Welririx.CDR.Project;


	/// <summary>
	/// Handles the Model Home swap control for the Project Viewer applet.
	/// </summary>
	public class ProjApplViewerModelHomeSwap : System.Web.UI.UserControl
	{
		protected TabPage tpgApplCDR;
		protected EditBox ebProjNo;
		protected EditBox ebPhaseName;
		protected EditBox ebPhaseNo;
		protected EditBox ebSubDiv;
		protected EditBox ebArea;
		protected EditBox ebUOM;
		protected EditBox ebSizeDesc;
		protected GroupBox gbBaseModel;
		protected TabPage tpModelHome;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Init

		/// <summary>
		/// Setup page before load event.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// The Load handler is attached here, during Init, which is well before Load is raised.
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}

		#endregion
	}
}
