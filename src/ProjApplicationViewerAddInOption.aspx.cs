/*
 * Code-behind for a characteristics option page based on InfoViewerPage. It sets the inherited
 * Applet property to the project application viewer applet name and exposes its controls to other
 * code in the assembly. OnInit assigns Applet before InitializeComponent and base.OnInit, and
 * Page_Load assigns the same value again on Load. Internal read-only properties return the
 * protected fields, which ASP.NET fills from markup by ID. The one exception is the navigation
 * bar, which is looked up with FindControl on each access.
 */
namespace Welririx.CDR.Project
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using Welririx.UI.Web.Controls;
	using Welririx.CDR.Address;

	public class ProjApplicationOptionPage : Welririx.UI.Web.Controls.InfoViewerPage
	{
		protected Welririx.UI.Web.Controls.GroupBox CharacteristicsGroupBox;
		protected Welririx.UI.Web.Controls.EditBox CharacteristicGroupEditBox;
		protected Welririx.UI.Web.Controls.EditBox CharacteristicGroupDescriptionEditBox;
		protected Welririx.UI.Web.Controls.Grid OptCharacteristicsGrid;
		protected Welririx.UI.Web.Controls.GridColumn characteristicColumn;
		protected Welririx.UI.Web.Controls.GridColumn projectModelCharacteristicKeyColumn;
		protected Welririx.UI.Web.Controls.GroupBox gbModel;
		protected Welririx.UI.Web.Controls.GroupBox CommentsGroupBox;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLComments;
		protected Welririx.UI.Web.Controls.EditBox ModelTitleEditBox;
		protected Welririx.UI.Web.Controls.GridColumn valueColumn;
		#region Page_Load Event

		private void Page_Load(object sender, System.EventArgs e)
		{
			// This is the same literal that OnInit assigns. The two must stay equal, or Applet
			// changes value between Init and Load.
			base.Applet = "Welririx.CDR.Project.ProjApplicationViewerApplet";
		}
		#endregion

		#region Init

		/// <summary>
		/// Setup page before load event.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			// Do not remove this. Will set the applet name property for
			//  this page if the page's default constructor was used.
			base.Applet = "Welririx.CDR.Project.ProjApplicationViewerApplet";
			// Applet is set before this line, so it already holds the applet name when
			// InitializeComponent and base.OnInit run.
			InitializeComponent();
			base.OnInit(e);
		}



		/// <summary>
		///		Use this function to initialize your events
		///		with the controller object, event handlers.
		///		This function is specific to the Page Designer.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}




		/// <summary>
		/// This property has no backing field: each get searches the page with FindControl. The as
		/// cast returns null both when no control has that ID and when the control found is not a
		/// NavigationBar, so callers must handle null.
		/// </summary>
		internal NavigationBar nbProjApplOptPgViewer
		{
			get
			{
				return this.FindControl("nbProjApplOptPgViewer") as NavigationBar;
			}
		}
		
		/// <summary>
		/// This accessor and the ones below give other classes in the assembly read access to
		/// protected designer fields. Each returns null if the markup has no control with the
		/// matching ID.
		/// </summary>
		internal EditBox ModelTitleEditBoxControl
		{
			get
			{
				return this.ModelTitleEditBox;
			}
		}

		internal GroupBox CharacteristicsGroupBoxControl
		{
			get
			{
				return this.CharacteristicsGroupBox;
			}
		}

		internal EditBox CharacteristicGroupEditBoxControl
		{
			get
			{
				return this.CharacteristicGroupEditBox;
			}
		}

		internal EditBox CharacteristicGroupDescriptionEditBoxControl
		{
			get
			{
				return this.CharacteristicGroupDescriptionEditBox;
			}
		}

		internal Grid CharacteristicsGridControl
		{
			get
			{
				return this.OptCharacteristicsGrid;
			}
		}

		internal GridColumn CharacteristicGridColumn
		{
			get
			{
				return this.characteristicColumn;
			}
		}

		internal HTMLComments HTMLCommentsControl
		{
			get
			{
				return this.HTMLComments;
			}
		}

		internal GridColumn ValueGridColumn
		{
			get
			{
				return this.valueColumn;
			}
		}
		#endregion
	}
}
