/*
 * Declares the model home text control's group areas, base model group box, text templates,
 * containers, edit boxes and options grid as protected fields, which ASP.NET binds from markup by
 * ID. OnInit subscribes an empty Page_Load to Load. No field is used in this class, so the
 * control's content depends on its markup and on other code.
 */
namespace Welririx.CDR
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
	/// Handles the Model Home text control for the Project Viewer applet.
	/// </summary>
	public class ProjApplViewerModelHomeTxt : System.Web.UI.UserControl
	{
		protected GroupArea gaModelHomeProject;
		protected GroupArea gaModel;
		protected GroupBox gbBaseModel;
		protected TextTemplate ttChangeModel;
		protected UserControlContainer uccBaseModel;
		protected EditBox ebBaseModel;
		protected Grid gOptions;
		protected TextTemplate ttNoBatchNo;
		protected UserControlContainer uccModelProject;
		protected EditBox ebBatchNo;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Init

		/// <summary>
		/// Setup page before load event.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// Load is subscribed here so the handler is attached before Load is raised later in
			// the lifecycle.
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
