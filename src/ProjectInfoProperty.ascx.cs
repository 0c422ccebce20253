using System;
using System.ComponentModel;
using Welririx.Core; 
using Welririx.UI.Web; 
using Welririx.UI.Web.Controls; 
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Project
{
	/// <summary>
	///		Summary description for ProjectInfoProperty.
	/// </summary>
	public class ProjectInfoProperty : System.Web.UI.UserControl
	{
      /// <summary>
      /// Fields are bound by name to controls in the matching .ascx markup; a renamed control must
      /// be renamed here too.
      /// </summary>
      protected Welririx.UI.Web.Controls.EditBox hebLocation;
		protected Welririx.UI.Web.Controls.Grid gAddressesGrid;
		protected Welririx.UI.Web.Controls.GroupBox gbAddress;
		protected Welririx.UI.Web.Controls.Grid gParcelsGrid;
		protected Welririx.UI.Web.Controls.GroupBox gbParcel;
		protected Welririx.UI.Web.Controls.EditBox ebPropertyID;
		protected Welririx.UI.Web.Controls.EditBox ebPropertyDetail;
      protected Welririx.UI.Web.Controls.EditBox hebPropertyID;
      protected Welririx.UI.Web.Controls.GroupBox hgbProperty;

		/// <summary>
		/// Empty; the control's values are set by the hosting applet, not here.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
		}

		#region Web Form Designer generated code
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent must run before base.OnInit so Page_Load is hooked up before
			// initialisation goes on.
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
