/*
 * Page for editing a project application applicant. On load it hides the owner name label when the
 * query string has bDisable=1, and otherwise shows the HTML-encoded OwnerName query value in it.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.Core;
using Welririx.Security.Authentication;
using Welririx.UI.Web;
using Welririx.UI.Web.Applets;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Project{
	/// <summary>
	/// Summary description for ProjApplicantEdit.
	/// </summary>	
	public class ProjApplicantEdit : Welririx.UI.Web.Controls.Page
	{
		protected internal GridColumn ColPrimary;
		protected internal GridColumn ColCapacity;
		protected internal GridColumn ColOther;
		protected internal GridColumn ColContact;
		protected internal GridColumn ColEffective;
		protected internal GridColumn ColExpire;
		protected NavigationBar NavigationBar1;
		protected internal Welririx.UI.Web.Controls.Button button2;
		protected internal Welririx.UI.Web.Controls.Button button3;
		protected internal Welririx.UI.Web.Controls.Button button4;
		protected internal GridColumn gridColumn1;
		protected internal GridColumn gridColumn2;
		protected internal GridColumn gridColumn3;
		protected internal GridColumn gridColumn4;
		protected internal GridColumn gridColumn5;
		protected System.Web.UI.WebControls.Label TextOwnerName;
		protected DropDownBox ddbApplicantType;
		protected DropDownItem ddiContact;
		protected DropDownItem ddiContractor;
		protected Welririx.UI.Web.Controls.Button button1;
		protected UserControlContainer uccApplicantSwap;
		protected HTMLComments PropOwnerEditComments;
		protected GroupBox gbOtherApplicantComments;
		protected DropDownItem ddiSubcontractor;
		protected DropDownItem ddiOtherContact;
		protected EditBox ebEffectiveDate;
		protected EditBox ebExpireDate;
		protected Welririx.UI.Web.Controls.CheckBox PrimaryApplCheckBox;
		protected EditBox ebCapacityType;
		protected GroupBox GroupBox1;

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent runs before base.OnInit, so HeaderTitle and the Load handler are in
		/// place before the base page initializes.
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
			this.HeaderTitle = "Project Application Applicant";
			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		/// <summary>
		/// Both values come from the query string on every load, including postbacks, so the label
		/// state always follows the current request URL.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
			// Put user code to initialize the page here
			string strDisable = Request.QueryString.Get("bDisable");

			string strName = Request.QueryString.Get("OwnerName");

			// Only the exact string "1" hides the label; a missing bDisable (null) or any other
			// value shows it.
			if(strDisable == "1")
			{
				TextOwnerName.Visible = false;
			}
			else
			{
				TextOwnerName.Visible = true;
				// HtmlEncode makes any markup in the query value display as text instead of being
				// rendered into the page.
				TextOwnerName.Text = HttpUtility.HtmlEncode(strName);
			}
		}
	}
}
