/*
 * Code-behind for the user control holding the conditions grid gConditions. InitInfoViewer finds
 * this grid's state through that ID fragment. The control has no behavior of its own, since its
 * load handler is empty.
 */
using System;
using System.ComponentModel;
using System.Web;
using System.Web.SessionState;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using Welririx.Core;
using Welririx.Core.AccessControl;
using Welririx.Core.Business;
using Welririx.Core.Data;
using Welririx.Core.Logging;
using Welririx.Main;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.CDR.Project
{
	public abstract class ProjConditionGrid : System.Web.UI.UserControl
	{
		protected Welririx.UI.Web.Controls.Grid gConditions;

		protected ProjConditionGrid()
		{
		}

		private void Page_Load(object sender, System.EventArgs e)
		{
		}

		#region Web Form Designer generated code
		/// <summary>
		/// Attaches the empty Page_Load before the base initialization runs.
		/// </summary>
		protected override void OnInit(System.EventArgs e)
		{
			InitializeComponent();
			base.OnInit(e);
		}

		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
		}
		#endregion
	}
}
