using System;
using System.Collections;
using System.Collections.Generic;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// The page's part in swapped views and bound controls. On each request it loads into each
	/// container (UserControlContainer, the current page of a TabPane) the user control the applet
	/// put there, under the container's ID + "_uc", and makes again the tab pages the applet added.
	/// After the event it makes anew what the applet swapped, calls the applet's InitialLoad(id) for
	/// it, and fills the current page of each new tab pane through the page's method. Bound controls
	/// show the applet's components through their bind path: "ProjectApplication.ApplicationNumber"
	/// is the ApplicationNumber of the component kept under "ProjectApplication".
	/// </summary>
	public partial class Page
	{
		private const string SwappedSuffix = "_uc";

		/// <summary>The view this page shows (its path under the site).</summary>
		public string ViewPage { get { return ShownView ?? ""; } }

		/// <summary>The controls of a type anywhere on the page.</summary>
		public List<T> ControlsOf<T>() where T : Control
		{
			List<T> list = new List<T>();
			CollectControls(this, list);
			return list;
		}

		private static void CollectControls<T>(Control parent, List<T> list) where T : Control
		{
			foreach (Control c in parent.Controls)
			{
				if (c is T) list.Add((T)c);
				CollectControls(c, list);
			}
		}

		#region Swapped views
		private bool m_takesSwaps;
		private int m_swapDepth;

		/// <summary>
		/// Whether the page is answering the request now, between its controls' creation and its
		/// rendering: a view the applet swaps then is shown at once.
		/// </summary>
		public bool TakesSwaps
		{
			get { return m_takesSwaps && System.Web.HttpContext.Current != null && System.Web.HttpContext.Current.Handler == this; }
		}

		private LiteralControl m_top;

		protected override void OnInitComplete(EventArgs e)
		{
			base.OnInitComplete(e);
			if (m_applet == null) return;
			// The place of the messages and scripts is made before the controls' view state is
			// loaded, so the controls keep their places (view state goes by place).
			m_top = new LiteralControl();
			((Control)Form ?? this).Controls.AddAt(0, m_top);
			LoadSwappedViews(this, null);
			m_takesSwaps = true;
		}

		/// <summary>Writes HTML at the top of the form (the messages and commands).</summary>
		private void ShowAtTop(string html)
		{
			if (m_top == null)
			{
				m_top = new LiteralControl();
				((Control)Form ?? this).Controls.AddAt(0, m_top);
			}
			m_top.Text += html;
		}

		/// <summary>
		/// Loads into the containers under the control what the applet put into them. With a list,
		/// a container swapped since the last load gets its control anew and is added to the list.
		/// </summary>
		private void LoadSwappedViews(Control parent, List<Control> fresh)
		{
			foreach (Control c in new ArrayList(parent.Controls))
			{
				TabPane pane = c as TabPane;
				if (pane != null)
				{
					pane.Apply(m_applet.VContext);
					foreach (TabPageInfo info in m_applet.KeptTabPages(pane.ClientID))
					{
						// The pane's own pages, not FindControl: the naming container's cache of IDs
						// can be older than the pages added since.
						if (HasChild(pane, info.ID)) continue;
						pane.Controls.Add(new TabPage(info.ID) { TabId = info.TabId, Title = info.Title, Icon = info.Icon, AppletId = info.AppletId, Method = info.Method, Moniker = info.Moniker });
					}
				}
				ISwapContainer container = c as ISwapContainer;
				if (container != null) LoadSwappedView(c, container, fresh);
				LoadSwappedViews(c, fresh);
			}
		}

		private static bool HasChild(Control parent, string id)
		{
			foreach (Control child in parent.Controls)
			{
				if (child.ID == id) return true;
			}
			return false;
		}

		private void LoadSwappedView(Control c, ISwapContainer container, List<Control> fresh)
		{
			string key = m_applet.SwapKeyFor(c);
			string view = m_applet.SwappedView(key);
			Control shown = c.FindControl(c.ID + SwappedSuffix);
			if (shown != null && shown.Parent != c) shown = null;
			if (view == null) return;
			if (!container.ShowsSwappedView)
			{
				if (shown != null)
				{
					ForgetValues(shown.ClientID + "_");
					c.Controls.Remove(shown);
				}
				return;
			}
			bool isFresh = fresh != null && m_applet.TakeFreshSwap(key);
			TemplateControl shownView = shown as TemplateControl;
			if (shownView != null && !isFresh && String.Equals(shownView.AppRelativeVirtualPath, "~/" + view, StringComparison.OrdinalIgnoreCase)) return;
			if (shown != null) c.Controls.Remove(shown);
			Control uc = LoadControl("~/" + view);
			uc.ID = c.ID + SwappedSuffix;
			if (!(c is TabPage)) c.Controls.Clear();
			c.Controls.Add(uc);
			if (fresh != null)
			{
				// A view swapped in anew shows none of its grids' earlier rows: the applet fills them.
				if (isFresh) ForgetValues(uc.ClientID + "_", true);
				m_applet.ForgetTabPages(uc.ClientID + "_");
				ForgetKeptSettings(uc.ClientID + "_");
				fresh.Add(c);
			}
		}

		/// <summary>
		/// Forgets the values of the controls whose client ID starts with the prefix (with gridsOnly,
		/// of its grids): the controls of a tab page no longer shown.
		/// </summary>
		private void ForgetValues(string clientIdPrefix, bool gridsOnly = false)
		{
			VisualContext ctx = m_applet.VContext;
			foreach (Hashtable values in new Hashtable[] { ctx.ShownValues, ctx.ControlBinds, ctx.ControlValues })
			{
				foreach (object key in new ArrayList(values.Keys))
				{
					if (key.ToString().StartsWith(clientIdPrefix) && (!gridsOnly || ctx.ControlValues[key] is GridState)) values.Remove(key);
				}
			}
		}

		/// <summary>
		/// Forgets what the applet set on the controls of this view whose client ID starts with the
		/// prefix ("" for all): the view is shown anew.
		/// </summary>
		private void ForgetKeptSettings(string clientIdPrefix)
		{
			Hashtable kept = m_applet.VContext.KeptSettings;
			foreach (object key in new ArrayList(kept.Keys))
			{
				string k = key.ToString();
				if (k.StartsWith(clientIdPrefix) && k.EndsWith("|" + ViewPage)) kept.Remove(key);
			}
		}

		/// <summary>
		/// After the event: shows what the applet swapped, fills it (InitialLoad(id), and the
		/// current page of each new tab pane through its method), until nothing new is swapped;
		/// then the new bound controls take their first values.
		/// </summary>
		public void ShowSwappedViews()
		{
			if (m_applet == null || m_swapDepth > 10) return;
			m_swapDepth++;
			try
			{
				ShowFreshViews();
			}
			finally
			{
				m_swapDepth--;
			}
		}

		private void ShowFreshViews()
		{
			VisualContext ctx = m_applet.VContext;
			for (int round = 0; round < 20; round++)
			{
				List<Control> fresh = new List<Control>();
				LoadSwappedViews(this, fresh);
				if (fresh.Count == 0) break;
				foreach (Control c in fresh)
				{
					m_applet.RunInitialLoad(c.ID);
				}
				foreach (Control c in fresh)
				{
					List<TabPane> panes = new List<TabPane>();
					CollectControls(c, panes);
					foreach (TabPane pane in panes)
					{
						pane.Register(ctx);
						TabPage current = pane.Current;
						if (current != null && !String.IsNullOrEmpty(current.Method)) m_applet.Invoke(current.Method, current.EventArguments);
					}
				}
			}
			List<IBoundControl> controls = new List<IBoundControl>();
			BoundControls(this, controls);
			Register(controls, ctx);
		}
		#endregion

		#region Events
		// The grid whose row an event selected, and the rows the user had ticked in it.
		private GridState m_rowEventGrid;
		private List<int> m_ticked;

		/// <summary>
		/// The arguments of the applet method an event calls: a grid row's event selects the row
		/// (see TickAsTheUser) and passes its key (a column's event the row's value of the column,
		/// where it has one); a tab page passes its client ID.
		/// </summary>
		private object[] EventArguments(string[] parts, VisualContext ctx)
		{
			GridState gs = ctx.ControlValues[parts[0]] as GridState;
			if (gs != null && parts.Length > 2)
			{
				m_rowEventGrid = gs;
				m_ticked = gs.SelectedRows.ConvertAll(r => r.Index);
				gs.Select(new int[] { Converter.CastToInt(parts[2]) });
				GridState.GridCell cell = parts.Length > 3 && gs.SelectedRows.Count > 0 ? gs.SelectedRows[0].Cells[parts[3]] : null;
				object key = cell != null && cell.Value != null ? cell.Value : gs.SelectedKey;
				return key == null ? new object[0] : new object[] { key };
			}
			IEventArguments source = FindControlDeep(parts[0]) as IEventArguments;
			return source == null ? new object[0] : source.EventArguments;
		}

		/// <summary>
		/// A row's event that kept the page leaves its row selected; after one that showed another
		/// page or applet the grid's rows are ticked as the user ticked them.
		/// </summary>
		private void TickAsTheUser(bool keptPage)
		{
			if (m_rowEventGrid != null && !keptPage) m_rowEventGrid.Select(m_ticked);
		}
		#endregion

		#region Binding
		/// <summary>
		/// Puts the values posted in bound controls into the components they are bound to; a text
		/// that a date box refuses stays in the box, and the component keeps its date.
		/// </summary>
		private void PutIntoComponents(List<IBoundControl> controls)
		{
			VisualContext ctx = m_applet.VContext;
			foreach (IBoundControl c in controls)
			{
				string bind = Binding.PutBindOf(c);
				if (bind == null) continue;
				string id = ((Control)c).ClientID;
				object posted = ctx.ControlValues[id];
				if (c is EditBox && !((EditBox)c).HoldsValidDate(posted)) continue;
				Binding.TrySet(m_applet.CompList, bind, posted);
				ctx.ShownValues[id] = posted;
			}
		}

		/// <summary>
		/// Shows the components in the bound controls: a value the applet gave a control since it
		/// was last shown goes into the component; otherwise the control shows the component's. A
		/// grid bound to a collection shows a row an item. A date box shows a text it refuses.
		/// </summary>
		private void ShowComponents(List<IBoundControl> controls)
		{
			m_takesSwaps = false;
			VisualContext ctx = m_applet.VContext;
			foreach (IBoundControl c in controls)
			{
				string id = ((Control)c).ClientID;
				Grid grid = c as Grid;
				if (grid != null)
				{
					GridState gs = ctx.ControlValues[id] as GridState;
					if (gs != null) gs.Refresh(m_applet.CompList);
					continue;
				}
				string bind = Binding.BindOf(c);
				if (bind == null) continue;
				object value;
				if (!Binding.TryGet(m_applet.CompList, bind, out value)) continue;
				object shown = ctx.ControlValues[id];
				if (c is EditBox && !((EditBox)c).HoldsValidDate(shown)) continue;
				if (ctx.ShownValues.ContainsKey(id) && !Equals(Converter.CastToString(shown), Converter.CastToString(ctx.ShownValues[id])) && Binding.PutBindOf(c) != null)
				{
					Binding.TrySet(m_applet.CompList, bind, shown);
				}
				else
				{
					ctx.ControlValues[id] = c is CheckBox ? (object)(Converter.CastToBool(value) ? "True" : "False") : Binding.Format(value);
				}
				ctx.ShownValues[id] = ctx.ControlValues[id];
			}
			ShowAtTop("<script>" + TabPane.ShowTabScript + ClientScripts.Find + "</script>");
		}
		#endregion
	}
}
