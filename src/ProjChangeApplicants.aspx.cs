/*
 * Page that sets its header title and control ID during initialization and subscribes an empty
 * handler to its Load event; it holds no data logic of its own, and its protected controls come
 * from the markup.
 */
using System;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;

using Welririx.UI.Web.Controls;
using Welririx.Security.Authentication;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls.Charts;

namespace Welririx.CDR.Project
{
	public class ProjChangeApplicants : Welririx.UI.Web.Controls.Page
	{
	    /// <summary>
	    /// Protected so that the class generated from the markup can assign the controls with
	    /// matching IDs to these fields.
	    /// </summary>
	    protected EditBox ebApNumber;
	    protected Grid gApplicants;
        protected Welririx.UI.Web.Controls.Button button1;
        protected Welririx.UI.Web.Controls.MenuCommand mcAddApplicant;
        protected Welririx.UI.Web.Controls.MenuCommand mcUpdateApplicant;
        protected Welririx.UI.Web.Controls.MenuCommand mcDeleteApplicant;
        protected Welririx.UI.Web.Controls.Button button2;
        protected Welririx.UI.Web.Controls.Button button3;
        protected Welririx.UI.Web.Controls.NavigationBar nbProjChangeApplicants;
        protected Welririx.UI.Web.Controls.GroupBox GroupBox3;

        private void Page_Load(object sender, EventArgs e)
        { 
        }

        override protected void OnInit(EventArgs e) 
		{

            // Called before base.OnInit so that the title, the ID and the Load handler are already
            // set when the base class initializes.
            InitializeComponent();
			base.OnInit(e);
		}
		
		private void InitializeComponent() 
		{
            base.HeaderTitle = "Change Applicants";
            
            this.ID = "ProjChangeApplicants";
			this.Load += new EventHandler(this.Page_Load);
                                
        }
	}
}
