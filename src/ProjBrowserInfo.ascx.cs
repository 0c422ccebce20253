using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.CDR;
using Welririx.Core.Business;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	/// <summary>
	///		Summary description for :ProjBrowserInfo User Control.
	/// </summary>
	public class ProjBrowserInfo : System.Web.UI.UserControl
	{
		//Asp Controls
		protected Welririx.UI.Web.Controls.EditBox ebState;
		protected Welririx.UI.Web.Controls.EditBox ebProcessStatus;
		protected Welririx.UI.Web.Controls.GroupBox gbProcStatus;
		protected Welririx.UI.Web.Controls.EditBox ebProcessed;
		protected Welririx.UI.Web.Controls.EditBox ebApproved;
		protected Welririx.UI.Web.Controls.EditBox ebFinalDttm;
		protected Welririx.UI.Web.Controls.EditBox ebExpireDttm;
		protected Welririx.UI.Web.Controls.EditBox ebTempCOODttm;
		protected Welririx.UI.Web.Controls.EditBox ebCOODttm;
		protected Welririx.UI.Web.Controls.GroupBox gbStatusDates;
		protected Welririx.UI.Web.Controls.EditBox ebAPNo;
		protected Welririx.UI.Web.Controls.HTMLComments hcComments;
		protected Welririx.UI.Web.Controls.Grid gStatus;
	
		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		/// <summary>
		/// InitializeComponent must run before base.OnInit so Page_Load is attached before the Load
		/// event fires.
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
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    
			this.Load += new System.EventHandler(this.Page_Load);
		}
	}
}
