using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web.Controls;

namespace Welririx.UI.Web
{
	/// <summary>
	/// A page an applet added to a tab pane, kept so the pane has it again on the next request.
	/// </summary>
	[Serializable]
	public class TabPageInfo
	{
		public string ID;
		public string TabId;
		public string Title;
		public string Icon;
		public string AppletId;
		public string Method;
		public string Moniker;
	}

	/// <summary>
	/// The user controls an applet puts into the containers of its view: SwapView puts one into a
	/// UserControlContainer, FillTab into a page of a tab pane. The page loads them on each request
	/// under a stable ID, and calls InitialLoad(id) for one when it is first shown.
	/// </summary>
	public abstract partial class VisualApplet
	{
		#region Members
		// container (as the applet names it: its ID or client ID) -> user control path
		private readonly Dictionary<string, string> m_swapped = new Dictionary<string, string>();
		// the names of m_swapped, the one swapped under last at the end
		private readonly List<string> m_swapOrder = new List<string>();
		// containers swapped since the page last loaded them
		private readonly List<string> m_freshSwaps = new List<string>();
		// tab pane client ID -> the pages the applet added to it
		private readonly Dictionary<string, List<TabPageInfo>> m_tabPages = new Dictionary<string, List<TabPageInfo>>();
		#endregion

		#region Swapping
		/// <summary>
		/// Puts the user control (path under the site) into the container of that ID or client ID.
		/// The page answering the request shows it at once (otherwise the next page shown does),
		/// and calls InitialLoad(id) for it then.
		/// </summary>
		public Result SwapView(string containerId, string ascxPath)
		{
			if (String.IsNullOrEmpty(containerId) || String.IsNullOrEmpty(ascxPath)) return Result.NoDataFound;
			m_swapped[containerId] = ascxPath;
			m_swapOrder.Remove(containerId);
			m_swapOrder.Add(containerId);
			if (!m_freshSwaps.Contains(containerId)) m_freshSwaps.Add(containerId);
			if (Page != null && Page.TakesSwaps) Page.ShowSwappedViews();
			return Result.Success;
		}

		/// <summary>
		/// Puts the user control into the tab page of that client ID in the pane; it is shown while
		/// the page is the pane's current one.
		/// </summary>
		public Result FillTab(string tabPaneId, string tabId, string ascxPath)
		{
			return SwapView(tabId, ascxPath);
		}

		/// <summary>
		/// The name under which something was swapped into the container last (its client ID, a
		/// name its client ID ends with, or its ID); null when nothing was.
		/// </summary>
		public string SwapKeyFor(Control container)
		{
			string clientId = container.ClientID;
			for (int i = m_swapOrder.Count - 1; i >= 0; i--)
			{
				string key = m_swapOrder[i];
				if (key == clientId || clientId.EndsWith("_" + key) || key == container.ID) return key;
			}
			return null;
		}

		/// <summary>The user control swapped into the container under that name.</summary>
		public string SwappedView(string key)
		{
			string view;
			return key != null && m_swapped.TryGetValue(key, out view) ? view : null;
		}

		/// <summary>
		/// True once after the container was swapped: the page then makes its control anew.
		/// </summary>
		public bool TakeFreshSwap(string key)
		{
			return key != null && m_freshSwaps.Remove(key);
		}
		#endregion

		#region Tab pages
		/// <summary>
		/// Keeps a page added to a tab pane, so the pane has it on the next request.
		/// </summary>
		public void KeepTabPage(string paneClientId, TabPage page)
		{
			List<TabPageInfo> pages;
			if (!m_tabPages.TryGetValue(paneClientId, out pages))
			{
				pages = new List<TabPageInfo>();
				m_tabPages[paneClientId] = pages;
			}
			pages.RemoveAll(p => p.ID == page.ID);
			pages.Add(new TabPageInfo { ID = page.ID, TabId = page.TabId, Title = page.Title, Icon = page.Icon, AppletId = page.AppletId, Method = page.Method, Moniker = page.Moniker });
		}

		/// <summary>The pages kept for the tab pane of that client ID.</summary>
		public IList<TabPageInfo> KeptTabPages(string paneClientId)
		{
			List<TabPageInfo> pages;
			return m_tabPages.TryGetValue(paneClientId, out pages) ? pages : new List<TabPageInfo>();
		}

		/// <summary>
		/// Forgets the pages kept for the panes whose client ID starts with the prefix: a user
		/// control made anew starts with the panes of its markup.
		/// </summary>
		public void ForgetTabPages(string clientIdPrefix)
		{
			List<string> keys = new List<string>(m_tabPages.Keys);
			foreach (string key in keys)
			{
				if (key.StartsWith(clientIdPrefix)) m_tabPages.Remove(key);
			}
		}
		#endregion

		#region Initial load of a swapped view
		/// <summary>
		/// Fills a user control swapped into the container of that ID when it is first shown. The
		/// base class has nothing to fill.
		/// </summary>
		protected virtual Result InitialLoad(string id)
		{
			return Result.Success;
		}

		/// <summary>
		/// Fills a user control first shown in the container of that ID; the view of an embedded
		/// child applet there is filled by the child, once the controls of the page have their
		/// first values (so that the child's values are not taken for them).
		/// </summary>
		public Result RunInitialLoad(string id)
		{
			Result result = InitialLoad(id);
			VisualApplet child = EmbeddedChildIn(id);
			if (child == null) return result;
			if (Page != null)
			{
				foreach (Control c in Page.ControlsOf<Control>())
				{
					IBoundControl bound = c as IBoundControl;
					if (bound != null) bound.Register(VContext);
				}
			}
			return result + child.RunInitialLoad();
		}
		#endregion

		#region Views
		/// <summary>
		/// Sets the page the applet shows.
		/// </summary>
		public Result SetViewPage(string url)
		{
			return InitView(false, url);
		}

		/// <summary>
		/// Shows a page of the applet: as its view when it has none yet, otherwise over its view
		/// (until CloseModalView).
		/// </summary>
		public Result OpenWindow(string url, int width, int height)
		{
			if (String.IsNullOrEmpty(CurrentView)) return InitView(false, url);
			return OpenModalWindow(url, width, height, null);
		}
		#endregion
	}
}
