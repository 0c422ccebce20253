using System;
using System.Collections;
using System.Reflection;
using System.Web;
using System.Web.Compilation;
using System.Web.SessionState;
using System.Web.UI;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// Shows a page of an applet whose class is a plain ASP.NET page (it does not derive from the
	/// framework's Page, ProjBulkChangeState): the page's markup makes its controls, and this page
	/// of the framework takes them as its own, so the applet reads and sets their values, and its
	/// buttons call the applet's methods, as on any page of an applet. web.config names the plain
	/// pages this handler answers for.
	/// </summary>
	public class PlainPageHost : Page, IRequiresSessionState
	{
		private readonly string m_virtualPath;
		private readonly ArrayList m_controls = new ArrayList();

		/// <summary>The host of the plain page of that path ("~/ProjectApplicationApplet/...").</summary>
		public PlainPageHost(string virtualPath)
		{
			m_virtualPath = virtualPath;
			AppRelativeVirtualPath = virtualPath;
		}

		/// <summary>
		/// Makes the controls of the plain page's markup (an instance of its class builds them,
		/// and its fields name them as they do on the plain page).
		/// </summary>
		protected override void FrameworkInitialize()
		{
			base.FrameworkInitialize();
			System.Web.UI.Page plain = (System.Web.UI.Page)BuildManager.CreateInstanceFromVirtualPath(m_virtualPath, typeof(System.Web.UI.Page));
			MethodInfo build = typeof(TemplateControl).GetMethod("FrameworkInitialize", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public);
			build.Invoke(plain, null);
			foreach (Control c in new ArrayList(plain.Controls))
			{
				plain.Controls.Remove(c);
				m_controls.Add(c);
			}
		}

		/// <summary>
		/// Takes the plain page's controls over while the page starts: they are this page's, with
		/// the client IDs they have on the plain page.
		/// </summary>
		protected override void OnInit(EventArgs e)
		{
			foreach (Control c in m_controls) TakeOver(this, c);
			m_controls.Clear();
			base.OnInit(e);
		}

		/// <summary>
		/// Adds the control to the parent, then its children to it again, and so on down: each
		/// control is named (ClientID) within this page, as on the plain page.
		/// </summary>
		private static void TakeOver(Control parent, Control c)
		{
			ArrayList children = new ArrayList(c.Controls);
			foreach (Control child in children) c.Controls.Remove(child);
			parent.Controls.Add(c);
			foreach (Control child in children) TakeOver(c, child);
		}
	}

	/// <summary>
	/// The handler web.config gives the plain pages of applets: the framework's page that shows
	/// them (PlainPageHost).
	/// </summary>
	public class PlainPageHandlerFactory : IHttpHandlerFactory
	{
		public IHttpHandler GetHandler(HttpContext context, string requestType, string url, string pathTranslated)
		{
			return new PlainPageHost(context.Request.AppRelativeCurrentExecutionFilePath);
		}

		public void ReleaseHandler(IHttpHandler handler)
		{
		}
	}
}
