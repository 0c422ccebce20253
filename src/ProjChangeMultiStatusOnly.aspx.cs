using System;
using System.ComponentModel;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.SessionState;

using Welririx.Core;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Page for changing only the status of several applications. It uses the same header title as
	/// the status/milestone page.
	/// </summary>
	public class ProjChangeMultiStatusOnly : Welririx.UI.Web.Controls.Page
	{
		#region Web Form Designer generated code
		protected Welririx.UI.Web.Controls.DropDownBox ddbApplicationState;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;
		protected Welririx.UI.Web.Controls.HTMLComments HTMLStatusLogComments;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox2;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox3;
		protected System.Web.UI.WebControls.Label Label1;
		protected Welririx.UI.Web.Controls.NavigationBar NBBldgChangeMultiStatusOnly;
		private void Page_Load(object sender, System.EventArgs e)
		{
			// The title is repeated here after InitializeComponent has already set it, so it stays
			// in place when the page loads.
			HeaderTitle = "Change Application Status/Milestone";	
		}
		#region Web Form Designer generated code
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
			HeaderTitle = "Change Application Status/Milestone";
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
		#endregion
	}
}
