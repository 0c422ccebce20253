using System;
using System.Collections;
using Welririx.Security.Authentication;

namespace Welririx.UI.Web
{
	public partial class VisualContext
	{
		/// <summary>
		/// A context of another applet instance of the same session (a child's for its parent's),
		/// made while a page of the session is shown: it reaches that applet through the page's
		/// session.
		/// </summary>
		public VisualContext(object parent, Welririx.UI.Web.Controls.Page page, object container, string appletId, string moniker, Hashtable data, User user)
			: this(parent, page, container, appletId, moniker, data)
		{
			VisualApplet shown = page == null ? null : page.AppletInstance;
			if (shown != null)
			{
				Session = shown.VContext.Session;
				CurrentUser = user ?? shown.CurrentUser;
			}
		}
	}
}
