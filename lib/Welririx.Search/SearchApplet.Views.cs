using System;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;

namespace Welririx.Search
{
	/// <summary>
	/// A search with criteria of its own from the start (InitView with a where collection), an
	/// empty form again (ClearForm), and its results grid's Open button: the applet the grid names
	/// (InfoViewer) shows the row.
	/// </summary>
	public abstract partial class SearchApplet
	{
		/// <summary>The title of the search's window.</summary>
		public string DefaultTitle { get; set; }

		/// <summary>
		/// Runs the search with the form's criteria and those given.
		/// </summary>
		protected virtual Result PerformSearch(DBOperativeCollection opWhere, bool formOnly)
		{
			return PerformSearch(opWhere, formOnly, new SqlBuilder());
		}

		/// <summary>
		/// Shows the search; when it is first shown it runs with the criteria given.
		/// </summary>
		public Result InitView(bool modal, string view, DBOperativeCollection where)
		{
			SaveStateValue("InitialWhere", where);
			return InitView(modal, view);
		}

		/// <summary>Runs the search with the criteria it was started with, if any.</summary>
		protected override Result InitialLoad()
		{
			DBOperativeCollection where = GetStateValue("InitialWhere") as DBOperativeCollection;
			if (where == null) return base.InitialLoad();
			ClearStateValue("InitialWhere");
			return PerformSearch(where, false);
		}

		/// <summary>Empties the form and the results.</summary>
		public virtual Result ClearForm()
		{
			return ForcedClearForm();
		}

		/// <summary>
		/// Closes a search opened as a picker, answering its results grid with the row picked.
		/// </summary>
		public Result OnSelect()
		{
			GridState gs = ResultsGrid();
			if (gs == null || gs.SelectedKey == null)
			{
				OpenMessageBox(LoadLocalString("GridEntryMustBeSelected"));
				return Result.NoDataFound;
			}
			return CloseView(gs);
		}

		/// <summary>Closes a search opened as a picker with no answer.</summary>
		public Result OnCancel()
		{
			return CloseView();
		}

		/// <summary>
		/// A row's Open button: starts the applet the results grid names (InfoViewer) with the
		/// row's key.
		/// </summary>
		public Result OnOpen(object key)
		{
			GridState gs = VContext.SourceID == null ? null : VContext.ControlValues[VContext.SourceID] as GridState;
			if (gs == null || String.IsNullOrEmpty(gs.InfoViewer) || key == null) return Result.NoDataFound;
			return CallChildApplet(gs.InfoViewer, null, key);
		}
	}
}

namespace Welririx.Search
{
	public abstract partial class SearchApplet
	{
		/// <summary>
		/// Shows the search as a popup of its parent or as a window; in this program both take
		/// the window. A popup shows its first results at once.
		/// </summary>
		public Result InitView(bool modal, bool popup, string view)
		{
			return InitView(modal, popup, view, null);
		}

		public Result InitView(bool modal, bool popup, string view, DBOperativeCollection where)
		{
			return InitView(modal, view, where == null && popup ? new DBOperativeCollection() : where);
		}
	}
}
