using System;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	public partial class Page
	{
		/// <summary>
		/// After a grid's Delete command succeeded, a grid the applet fills (bound to no
		/// collection) no longer shows the rows the user marked for deletion (its DeletedKeys); a
		/// bound grid shows its collection again anyway.
		/// </summary>
		private void AfterGridDelete(string[] parts, Result result)
		{
			if (parts.Length != 2 || result == null || result.HasFailed || m_applet.IsClosed) return;
			Grid grid = FindControlDeep(parts[0]) as Grid;
			if (grid == null || grid.DeleteEvent != parts[1] || !String.IsNullOrEmpty(grid.Bind)) return;
			GridState gs = m_applet.VContext.ControlValues[parts[0]] as GridState;
			if (gs != null) gs.RemoveSelectedRows();
		}
	}
}
