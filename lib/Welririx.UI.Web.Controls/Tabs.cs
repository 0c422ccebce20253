using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Text;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A control that holds a user control the applet puts into it (SwapView, FillTab).
	/// </summary>
	public interface ISwapContainer
	{
		/// <summary>Whether the container shows what is swapped into it now.</summary>
		bool ShowsSwappedView { get; }
	}

	/// <summary>
	/// A control whose events pass arguments to the applet method: a tab page passes its client ID.
	/// </summary>
	public interface IEventArguments
	{
		object[] EventArguments { get; }
	}

	/// <summary>
	/// A page of a TabPane. A page with a Method is filled when it becomes current: the applet
	/// method of that name is called with the page's client ID and puts a user control into the
	/// page (FillTab).
	/// </summary>
	[ParseChildren(false)]
	public partial class TabPage : ContainerControl, ISwapContainer, IEventArguments
	{
		public TabPage()
		{
		}

		public TabPage(string id)
		{
			ID = id;
		}

		protected override string CssClassName { get { return "tabpage"; } }
		public string TabId { get; set; }
		public string Icon { get; set; }
		/// <summary>The applet instance and class the page belongs to.</summary>
		public string AppletId { get; set; }
		public string Moniker { get; set; }
		/// <summary>The applet method that fills the page.</summary>
		public string Method { get; set; }

		public TabPane Pane { get { return Parent as TabPane; } }
		public bool IsCurrent { get { return Pane == null || Pane.CurrentTitle == Title; } }
		public bool ShowsSwappedView { get { return IsCurrent; } }
		public object[] EventArguments { get { return KeyBind == null ? new object[] { ClientID } : new object[] { ClientID, BoundKey() }; } }

		protected override void Render(HtmlTextWriter w)
		{
			if (!Visible) return;
			w.Write("<div class=\"tabpage\" id=\"" + ClientID + "\" data-name=\"" + HttpUtility.HtmlAttributeEncode(Title) + "\"" + (IsCurrent ? "" : " style=\"display:none\"") + ">");
			RenderChildren(w);
			w.Write("</div>");
		}
	}

	/// <summary>
	/// Pages of which one is shown at a time, with a header of their titles. The pane's value is
	/// the title of the current page; it is posted back, so the page stays current. A title of a
	/// page with a Method posts the form and calls that method; the others switch in the browser.
	/// Pages an applet adds (Pages.Add) are kept by the applet and made again on each request.
	/// </summary>
	[ParseChildren(false)]
	public class TabPane : ContainerControl, IBoundControl
	{
		private VisualContext m_ctx;
		private string m_current;

		protected override string CssClassName { get { return "tabpane"; } }

		/// <summary>The pages, in order; Add puts a page in the pane and keeps it.</summary>
		public TabPageCollection Pages { get { return new TabPageCollection(this); } }

		/// <summary>The title of the current page.</summary>
		public string CurrentTitle
		{
			get
			{
				if (m_ctx != null && m_ctx.ControlValues[ClientID] is string && ((string)m_ctx.ControlValues[ClientID]).Length > 0) return (string)m_ctx.ControlValues[ClientID];
				if (m_current != null) return m_current;
				foreach (TabPage p in PageList) return p.Title;
				return null;
			}
		}

		public TabPage Current
		{
			get
			{
				foreach (TabPage p in PageList)
				{
					if (p.Title == CurrentTitle) return p;
				}
				return null;
			}
			set
			{
				m_current = value == null ? null : value.Title;
				if (m_ctx != null) m_ctx.ControlValues[ClientID] = m_current;
			}
		}

		internal List<TabPage> PageList
		{
			get
			{
				List<TabPage> list = new List<TabPage>();
				foreach (Control c in Controls)
				{
					if (c is TabPage) list.Add((TabPage)c);
				}
				return list;
			}
		}

		#region IBoundControl
		public void Register(VisualContext ctx)
		{
			m_ctx = ctx;
			if (m_current != null) ctx.ControlValues[ClientID] = m_current;
			// A pane whose pages the applet has not added again yet (a tab set redrawn) keeps its page.
			else if (!(ctx.ControlValues[ClientID] is string) || Current == null && PageList.Count > 0)
			{
				TabPage first = null;
				foreach (TabPage p in PageList) { first = p; break; }
				ctx.ControlValues[ClientID] = first == null ? "" : first.Title;
			}
			m_current = null;
		}

		public void Collect(NameValueCollection form, VisualContext ctx)
		{
			m_ctx = ctx;
			string v = form[UniqueID];
			if (v != null) ctx.ControlValues[ClientID] = v;
			string ev = form["__WEVENT"];
			if (ev == null) return;
			string source = ev.Split('|')[0];
			foreach (TabPage p in PageList)
			{
				if (p.ClientID == source) ctx.ControlValues[ClientID] = p.Title;
			}
		}

		public void Apply(VisualContext ctx)
		{
			m_ctx = ctx;
		}
		#endregion

		protected override void Render(HtmlTextWriter w)
		{
			if (!Visible) return;
			string current = CurrentTitle;
			w.Write("<div class=\"tabpane\" id=\"" + ClientID + "\">");
			w.Write("<input type=\"hidden\" name=\"" + UniqueID + "\" value=\"" + HttpUtility.HtmlAttributeEncode(current) + "\" />");
			w.Write("<div class=\"tabheaders\">");
			foreach (TabPage p in PageList)
			{
				if (!p.Visible) continue;
				string css = "tab" + (p.Title == current ? " current" : "");
				string title = HttpUtility.HtmlAttributeEncode(p.Title);
				if (!String.IsNullOrEmpty(p.Method))
				{
					w.Write("<button type=\"submit\" class=\"" + css + "\" data-title=\"" + title + "\" name=\"__WEVENT\" value=\""
						+ HttpUtility.HtmlAttributeEncode(p.ClientID + "|" + p.Method) + "\">" + HttpUtility.HtmlEncode(p.Title) + "</button>");
				}
				else
				{
					w.Write("<button type=\"button\" class=\"" + css + "\" data-title=\"" + title + "\" onclick=\"wShowTab(this.parentNode.parentNode, this.getAttribute('data-title'))\">"
						+ HttpUtility.HtmlEncode(p.Title) + "</button>");
				}
			}
			w.Write("</div>");
			RenderChildren(w);
			w.Write("</div>");
		}

		/// <summary>
		/// The script that shows a page of a pane in the browser: wShowTab(pane element, title).
		/// </summary>
		public const string ShowTabScript =
			"function wShowTab(p,t){if(!p)return;p.firstChild.value=t;for(var c=p.firstChild;c;c=c.nextSibling){" +
			"if(c.className=='tabpage')c.style.display=c.getAttribute('data-name')==t?'':'none';" +
			"if(c.className=='tabheaders')for(var b=c.firstChild;b;b=b.nextSibling)b.className='tab'+(b.getAttribute('data-title')==t?' current':'');}}";
	}

	/// <summary>
	/// The pages of a TabPane: a page added is put into the pane and kept by the pane's applet, so
	/// the pane has it again on the next request.
	/// </summary>
	public class TabPageCollection : IEnumerable
	{
		private readonly TabPane m_pane;

		public TabPageCollection(TabPane pane)
		{
			m_pane = pane;
		}

		/// <summary>
		/// Adds the page, in place of a page of the same ID that the pane already holds.
		/// </summary>
		public void Add(TabPage page)
		{
			foreach (TabPage old in m_pane.PageList)
			{
				if (old.ID == page.ID)
				{
					m_pane.Controls.Remove(old);
					break;
				}
			}
			m_pane.Controls.Add(page);
			Page host = m_pane.Page as Page;
			if (host != null && host.AppletInstance != null) host.AppletInstance.KeepTabPage(m_pane.ClientID, page);
		}

		public IEnumerator GetEnumerator()
		{
			return m_pane.PageList.GetEnumerator();
		}
	}
}
