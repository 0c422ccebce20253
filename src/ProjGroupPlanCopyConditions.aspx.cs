using System;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.UI.Web.Controls;
using Welririx.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Events;

namespace Welririx.CDR.Project
{
    /// <summary>
    /// Page shell for copying planning conditions onto a group; the work is done by
    /// ProjGroupPlanCopyConditionsApplet.
    /// </summary>
    public class ProjGroupPlanCopyConditions : Welririx.UI.Web.Controls.Page
    {
       protected NavigationBar nbProjWorkBenchEdit;
       protected Grid gPlanConds;
       protected EditBox ebAppNo;
       protected Button btnCopy;
       protected GroupBox GroupBox1;

		private void Page_Load(object sender, EventArgs e)
		{
		
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// Designer wiring runs before the base init so Page_Load is attached in time.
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
