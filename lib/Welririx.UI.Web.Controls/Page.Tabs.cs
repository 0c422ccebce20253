using System;
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
	public partial class Page
	{
		/// <summary>
		/// When a page is first shown, the current page of each tab pane of its own markup is
		/// filled through its method (as the panes of a user control swapped in are), unless the
		/// applet has already put something into it.
		/// </summary>
		private void FillPageTabs()
		{
			foreach (TabPane pane in ControlsOf<TabPane>())
			{
				if (pane.NamingContainer != this) continue;
				pane.Register(m_applet.VContext);
				TabPage current = pane.Current;
				if (current == null || String.IsNullOrEmpty(current.Method) || m_applet.SwapKeyFor(current) != null) continue;
				m_applet.Invoke(current.Method, current.EventArguments);
			}
		}
	}
}
