using System;
using System.Collections.Generic;
using System.Web;
using Welririx.Core;
using Welririx.Security.Authentication;

namespace Welririx.UI.Web
{
	/// <summary>
	/// The main page (Default.aspx): signs the start user in, lists the processes, and starts
	/// the applet a link names (?start=full class name), or says that it is not installed.
	/// </summary>
	public class MainPage : System.Web.UI.Page
	{
		protected System.Web.UI.WebControls.Literal ltUser;
		protected System.Web.UI.WebControls.Literal ltMessage;

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			System.Collections.Hashtable store = Welririx.UI.Web.Controls.Page.SessionStore(Context);
			User user = Welririx.UI.Web.Controls.Page.SignedInUser(Context);
			if (ltUser != null) ltUser.Text = user == null ? "Not signed in" : HttpUtility.HtmlEncode(user.FullName);
			List<string> messages = store["Welririx.MainMessages"] as List<string>;
			store.Remove("Welririx.MainMessages");
			string start = Request.QueryString["start"];
			if (!String.IsNullOrEmpty(start) && user != null)
			{
				VisualApplet applet;
				Result result = AppletManager.Start(start, store, user, out applet);
				if (applet != null && result.IsSuccess)
				{
					// An applet that first starts another (a picker of what it works on) shows that one.
					while (applet.NextApplet != null)
					{
						VisualApplet next = applet.NextApplet;
						applet.NextApplet = null;
						applet = next;
					}
					Response.Redirect(applet.CurrentUrl, false);
					Context.ApplicationInstance.CompleteRequest();
					return;
				}
				messages = new List<string> { result.Description };
			}
			if (ltMessage != null && messages != null)
			{
				foreach (string m in messages) ltMessage.Text += "<div class=\"messagebox\">" + HttpUtility.HtmlEncode(m) + "</div>";
			}
		}
	}
}
