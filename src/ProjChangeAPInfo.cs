/*
 * Code-behind for the "Change Application Information" page. It declares edit boxes for an
 * application's work type, occupancy type, name, priority, valuations, size, subdivision, phase
 * and proposed start and stop, along with a description-of-work comments control and an
 * attachments control. It contains no data logic: OnInit sets the header title through the base
 * page's HeaderTitle and wires an empty Page_Load.
 */
using System;
using System.Web;
using Welririx.Utility.Exceptions;
using Welririx.Utility.Log;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web.Controls;
using Welririx.Security;
using Welririx.CDR.Common.CdrLib;
using Welririx.Common.DocumentDB;
using Welririx.Common.IVR;
using Welririx.CDR.Common;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Derives from the product's own Page class rather than System.Web.UI.Page, and that base
	/// class supplies the HeaderTitle property set during initialization.
	/// </summary>
	public class ProjChangeAPInfo : Welririx.UI.Web.Controls.Page
	{
        protected Welririx.UI.Web.Controls.NavigationBar nbProjApplicationEdit;
        protected Welririx.UI.Web.Controls.EditBox WorkTypeEditBox;
        protected Welririx.UI.Web.Controls.EditBox OccupancyTypeEditBox;
        protected Welririx.UI.Web.Controls.EditBox APNameEditBox;
        protected Welririx.UI.Web.Controls.EditBox PriorityEditBox;
        protected Welririx.UI.Web.Controls.EditBox NoOfProjEditBox;
        protected Welririx.UI.Web.Controls.EditBox NoOfPgEditBox;
        protected Welririx.UI.Web.Controls.EditBox DeclaredValEditBox;
        protected Welririx.UI.Web.Controls.EditBox ProjectNoEditBox;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
        protected Welririx.UI.Web.Controls.HTMLComments HTMLDescOfWork;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
        protected Welririx.UI.Web.Controls.EditBox ebExpires;
        protected Welririx.UI.Web.Controls.EditBox ebTempCOODttm;
        protected Welririx.UI.Web.Controls.EditBox ebApNumber;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.Button button2;
        protected Welririx.UI.Web.Controls.EditBox ebCalculatedVal;
        protected Welririx.UI.Web.Controls.AttachmentsCtl acProjAttachment;
        protected Welririx.UI.Web.Controls.EditBox ebActualValuation;
        protected Welririx.UI.Web.Controls.EditBox SizeDescriptionEditBox;
        protected Welririx.UI.Web.Controls.EditBox UnitOfMeasureEditBox;
        protected Welririx.UI.Web.Controls.EditBox SquareFtEditBox;
        protected Welririx.UI.Web.Controls.EditBox SubdivisionEditBox;
        protected Welririx.UI.Web.Controls.EditBox PhaseNumberEditBox;
        protected Welririx.UI.Web.Controls.EditBox PhaseNameEditBox;
        protected Welririx.UI.Web.Controls.EditBox ProposedStartEditBox;
        protected Welririx.UI.Web.Controls.EditBox ProposedStopEditBox;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox3;

		/// <summary>
		/// Empty, and the class reads and writes none of its controls.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{

		}

		#region Web Form Designer generated code
		protected override void OnInit(System.EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// Called after InitializeComponent so the header title and the Load handler are set
			// before base initialization proceeds.
			base.OnInit(e);
		}

		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
            base.HeaderTitle = "Change Application Information";
            this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
