/*
 * Code-behind for the Change Applicants page, declaring its drop-downs, edit boxes, check box,
 * user control container, comment control and navigation bar for the designer to bind. HeaderTitle
 * is given the same text in InitializeComponent during OnInit and again in Page_Load, so the title
 * is set both before base initialization and after load.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.SessionState;

using Welririx.Core;
using Welririx.CDR.Code;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;



namespace Welririx.CDR.Project
{
	public class ProjChangeMultiApplicant : Welririx.UI.Web.Controls.Page
	{
		#region Web Form Designer generated code
		protected Welririx.UI.Web.Controls.DropDownBox ddbApplicantType;
		protected Welririx.UI.Web.Controls.EditBox ebCapacityType;
		protected Welririx.UI.Web.Controls.CheckBox PrimaryApplCheckBox;
		protected Welririx.UI.Web.Controls.EditBox ebEffectiveDate;
		protected Welririx.UI.Web.Controls.EditBox ebExpireDate;
		protected Welririx.UI.Web.Controls.UserControlContainer uccApplicantSwap;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.HTMLComments PropOwnerEditComments;
		protected Welririx.UI.Web.Controls.GroupBox gbOtherApplicantComments;
		protected Welririx.UI.Web.Controls.DropDownBox ddbChangeType;
		protected Welririx.UI.Web.Controls.NavigationBar NBBldgChangeMultiApplicant;

		private void Page_Load(object sender, System.EventArgs e)
		{
			HeaderTitle = "Change Applicants";
		}
		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so the title and the Load handler are in
		/// place first.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			HeaderTitle = "Change Applicants";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#endregion
	}
}
