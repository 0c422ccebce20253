using System;
using System.ComponentModel;
using System.Web;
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
	/// Code-behind for the characteristic group dialog. The applet reaches its controls only
	/// through the internal properties below.
	/// </summary>
	public class ProjChangeCharacteristicGroupPage : Welririx.UI.Web.Controls.Page
	{
		#region Web Form Designer generated code
		protected Welririx.UI.Web.Controls.NavigationBar NavigationBar;
		protected Welririx.UI.Web.Controls.EditBox CharacteristicGroupEditBox;
		protected Welririx.UI.Web.Controls.Label ErrorMessageLabel;
		protected Welririx.UI.Web.Controls.GroupBox GroupBox1;

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		protected override void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			// InitializeComponent runs before base.OnInit so the Load handler is wired before the
			// base page initialises.
			base.OnInit(e);
		}
		
		/// <summary>
		/// Required method for Designer support - do not modify
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{    

			this.Load += new System.EventHandler(this.Page_Load);

		}
		#endregion

		#region Private Properties
		/// <summary>
		/// These wrappers expose the designer's protected fields to the applet in the same assembly
		/// without making the fields public.
		/// </summary>
		internal Welririx.UI.Web.Controls.NavigationBar NavBar
		{
			get{return NavigationBar;}
		}
		internal Welririx.UI.Web.Controls.EditBox CharacteristicGroupEditBoxControl
		{
			get{return CharacteristicGroupEditBox;}
		}
		internal Welririx.UI.Web.Controls.Label ErrorMessageLabelControl
		{
			get{return ErrorMessageLabel;}
		}
		#endregion

	}
}
