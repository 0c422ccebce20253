using System;
using System.Collections;
using System.Collections.Generic;
using System.Configuration;
using System.Text;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.Core.BatchProcessing;
using Welririx.Security.Authentication;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A command the page runs in the browser after it is shown.
	/// </summary>
	public abstract class PageCommand
	{
		public abstract string Script { get; }
		protected static string Quote(string s)
		{
			return "'" + (s ?? "").Replace("\\", "\\\\").Replace("'", "\\'") + "'";
		}
	}

	public class CmdSetFocus : PageCommand
	{
		private readonly string m_id;
		public CmdSetFocus(string controlId) { m_id = controlId; }
		public override string Script { get { return "var e=document.getElementById(" + Quote(m_id) + ");if(e)e.focus();"; } }
	}

	public class CmdSetCurrentTab : PageCommand
	{
		private readonly string m_pane, m_tab;
		public CmdSetCurrentTab(string paneId, string tabName) { m_pane = paneId; m_tab = tabName; }
		public override string Script { get { return "wShowTab(wFind(" + Quote(m_pane) + ")," + Quote(m_tab) + ");"; } }
	}

	/// <summary>
	/// The base of every page of an applet. It finds the applet of the request (?id=) in the
	/// session, gives it the values of the posted controls, calls the applet method the pressed
	/// button names, then goes to the view the applet shows next, or shows the controls with the
	/// applet's values, its messages and its commands.
	/// </summary>
	public partial class Page : System.Web.UI.Page
	{
		#region Members
		private VisualApplet m_applet;
		private bool m_redirected;
		#endregion

		/// <summary>The applet instance of the request.</summary>
		public VisualApplet AppletInstance { get { return m_applet; } }
		/// <summary>The class name of the applet the page belongs to.</summary>
		public string Applet { get; set; }
		/// <summary>The title of the page.</summary>
		public string HeaderTitle { get; set; }

		/// <summary>
		/// The view this page shows: its path under the site, with the query the applet opened it
		/// with ("ProjApplicantEdit.aspx?bDisable=1").
		/// </summary>
		protected virtual string ShownView
		{
			get
			{
				string path = AppRelativeVirtualPath.TrimStart('~', '/');
				string view = m_applet == null ? null : m_applet.CurrentView;
				if (view != null && view.StartsWith(path + "?", StringComparison.OrdinalIgnoreCase)) return view;
				return path;
			}
		}

		#region Session and sign-in
		/// <summary>
		/// The framework's store in the user's session.
		/// </summary>
		public static Hashtable SessionStore(HttpContext context)
		{
			Hashtable store = context.Session["Welririx.Store"] as Hashtable;
			if (store == null)
			{
				store = new Hashtable();
				context.Session["Welririx.Store"] = store;
			}
			return store;
		}

		/// <summary>
		/// Sign-in stand-in: the session's user is the start user named in web.config
		/// (appSettings StartUser), signed in without a password.
		/// </summary>
		public static User SignedInUser(HttpContext context)
		{
			User user = context.Session["Welririx.User"] as User;
			if (user == null)
			{
				user = Welririx.Security.Authentication.User.SignIn(ConfigurationManager.AppSettings["StartUser"]);
				context.Session["Welririx.User"] = user;
			}
			return user;
		}
		#endregion

		/// <summary>
		/// Runs a command in the browser on the next page the applet shows.
		/// </summary>
		public Result AddCommand(PageCommand cmd)
		{
			if (m_applet != null) m_applet.Commands.Add(cmd);
			return Result.Success;
		}

		/// <summary>
		/// The control with that ID or client ID anywhere on the page.
		/// </summary>
		public Control FindControlDeep(string id)
		{
			return FindIn(this, id);
		}

		private static Control FindIn(Control parent, string id)
		{
			foreach (Control c in parent.Controls)
			{
				if (c.ID != null && (c.ID == id || c.ClientID == id)) return c;
				Control found = FindIn(c, id);
				if (found != null) return found;
			}
			return null;
		}

		private static void BoundControls(Control parent, List<IBoundControl> list)
		{
			foreach (Control c in parent.Controls)
			{
				if (c is IBoundControl) list.Add((IBoundControl)c);
				BoundControls(c, list);
			}
		}

		/// <summary>
		/// Gives each control the value the applet set by the control's ID (SetControlValue("ebX")
		/// before its view was shown, when the client ID was not known), as a value the applet
		/// gave it; then registers the controls.
		/// </summary>
		private static void Register(List<IBoundControl> controls, VisualContext ctx)
		{
			foreach (IBoundControl c in controls)
			{
				Control control = (Control)c;
				if (control.ID != null && control.ID != control.ClientID && ctx.ControlValues.ContainsKey(control.ID) && !ctx.ControlValues.ContainsKey(control.ClientID))
				{
					ctx.ControlValues[control.ClientID] = ctx.ControlValues[control.ID];
					ctx.ControlValues.Remove(control.ID);
					ctx.ShownValues[control.ClientID] = null;
				}
				c.Register(ctx);
			}
		}

		/// <summary>
		/// Finds the page's applet before the controls of its markup are initialized, so that a
		/// place of the page can embed a child applet.
		/// </summary>
		protected override void OnPreInit(EventArgs e)
		{
			m_applet = AppletManager.Find(SessionStore(Context), Request.QueryString["id"]);
			if (m_applet != null) m_applet.VContext.Page = this;
			base.OnPreInit(e);
		}

		protected override void OnLoad(EventArgs e)
		{
			base.OnLoad(e);
			if (m_applet == null || m_applet.IsClosed || m_applet.CurrentView != ShownView)
			{
				GoTo(m_applet);
				return;
			}
			VisualContext ctx = m_applet.VContext;
			List<IBoundControl> controls = new List<IBoundControl>();
			BoundControls(this, controls);
			Register(controls, ctx);
			ctx.ViewControls[ViewPage] = controls.ConvertAll(c => ((Control)c).ClientID);
			m_applet.RunRetrieveStateSettings();
			if (IsPostBack)
			{
				foreach (IBoundControl c in controls) c.Collect(Request.Form, ctx);
				PutIntoComponents(controls);
				string ev = Request.Form["__WEVENT"];
				if (!String.IsNullOrEmpty(ev))
				{
					string[] parts = ev.Split('|');
					ctx.SourceID = parts[0];
					VisualApplet parent = m_applet.Parent;
					int said = m_applet.Messages.Count + (parent == null ? 0 : parent.Messages.Count);
					string viewBefore = m_applet.CurrentView;
					Result result = m_applet.Invoke(parts.Length > 1 ? parts[1] : null, EventArguments(parts, ctx));
					bool samePage = m_applet.CurrentView == viewBefore && m_applet.NextApplet == null;
					TickAsTheUser(samePage && !m_applet.IsClosed);
					// The OK of a batch task's set-up: the settings it gives back are kept.
					if (result != null && result.IsSuccess && parts.Length > 1 && parts[1] == "OnValidate" && m_applet is ITaskApplet)
						AppletManager.KeepTaskConfig((ITaskApplet)m_applet);
					// An event that failed without saying why shows its result's description, with the
					// parent's page when it closed the applet (the parent refused its answer); one
					// that showed another page instead (a page that asks the user first) has said it.
					bool closed = m_applet.IsClosed && parent != null;
					if (result != null && result.HasFailed && m_applet.Messages.Count + (parent == null ? 0 : parent.Messages.Count) == said && !String.IsNullOrEmpty(result.Description)
						&& (closed || samePage))
						(closed ? parent : m_applet).OpenMessageBox(result.Description);
					AfterGridDelete(parts, result);
				}
			}
			else
			{
				if (m_applet.TakeInitialLoad())
				{
					ForgetKeptSettings("");
					m_applet.RunInitialLoad();
				}
				FillPageTabs();
			}
			if (!m_applet.IsClosed) m_applet.RunSaveStateSettings(false);
			VisualApplet next = m_applet;
			while (next != null && next.NextApplet != null)
			{
				VisualApplet n = next.NextApplet;
				next.NextApplet = null;
				next = n;
			}
			if (next != m_applet || m_applet.IsClosed || m_applet.CurrentView != ShownView)
			{
				GoTo(next);
			}
			else
			{
				ShowSwappedViews();
			}
		}

		/// <summary>
		/// Goes to the view an applet shows, or to the main page when there is none.
		/// </summary>
		private void GoTo(VisualApplet applet)
		{
			while (applet != null && applet.IsClosed) applet = applet.Parent;
			string url = applet == null ? "~/Default.aspx" : applet.CurrentUrl;
			if (applet == null && m_applet != null && m_applet.Messages.Count > 0)
			{
				SessionStore(Context)["Welririx.MainMessages"] = new List<string>(m_applet.Messages);
			}
			Response.Redirect(url, false);
			Context.ApplicationInstance.CompleteRequest();
			m_redirected = true;
			Visible = false;
		}

		protected override void OnPreRender(EventArgs e)
		{
			base.OnPreRender(e);
			if (m_applet == null || m_redirected) return;
			List<IBoundControl> controls = new List<IBoundControl>();
			BoundControls(this, controls);
			ShowComponents(controls);
			foreach (IBoundControl c in controls) c.Apply(m_applet.VContext);
			StringBuilder sb = new StringBuilder();
			foreach (string msg in m_applet.Messages)
			{
				sb.Append("<div class=\"messagebox\">").Append(msg).Append("</div>");
			}
			m_applet.Messages.Clear();
			sb.Append(m_applet.TakeMessageBoxButtons());
			if (m_applet.Commands.Count > 0)
			{
				sb.Append("<script>window.addEventListener('load',function(){");
				foreach (PageCommand cmd in m_applet.Commands) sb.Append(cmd.Script);
				sb.Append("});</script>");
				m_applet.Commands.Clear();
			}
			ShowAtTop(sb.ToString());
		}

		protected override void Render(HtmlTextWriter writer)
		{
			if (Visible) base.Render(writer);
		}
	}

	/// <summary>
	/// The page that shows an applet's user-control view (Applet.aspx): it loads the control
	/// into its "phView" placeholder under the ID "_ctl0".
	/// </summary>
	public class AppletHostPage : Page
	{
		protected System.Web.UI.WebControls.PlaceHolder phView;
		protected System.Web.UI.WebControls.Literal ltTitle;
		private string m_view;

		protected override string ShownView { get { return m_view; } }

		protected override void OnInit(EventArgs e)
		{
			base.OnInit(e);
			if (AppletInstance == null) return;
			m_view = AppletInstance.CurrentView;
			if (m_view != null && m_view.EndsWith(".ascx", StringComparison.OrdinalIgnoreCase))
			{
				Control view = LoadControl("~/" + m_view);
				view.ID = "_ctl0";
				phView.Controls.Add(view);
				if (ltTitle != null) ltTitle.Text = HttpUtility.HtmlEncode(AppletInstance.PagePath);
			}
		}
	}
}
