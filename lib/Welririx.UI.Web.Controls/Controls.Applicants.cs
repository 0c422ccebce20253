using System;
using System.Data;
using System.Web;
using Welririx.Core;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// The text of the label of an edit box (its Title).
	/// </summary>
	public partial class EditBox
	{
		public string LabelText
		{
			get { return Title; }
			set { Title = value; }
		}
	}

	/// <summary>
	/// A grid the applet fills from a lookup's table: with UseBindForId the table's columns are
	/// named by the grid's bind paths (as the grid posts them back), otherwise by its column IDs.
	/// </summary>
	public partial class Grid
	{
		public bool UseBindForId
		{
			get { return CurrentState != null && CurrentState.UseBindForId; }
			set { if (CurrentState != null) CurrentState.UseBindForId = value; }
		}

		/// <summary>Replaces the rows with those of a table, a data set's first table or a pager's.</summary>
		public Result AddData(object data)
		{
			return CurrentState == null ? Result.NoDataFound : CurrentState.AddData(data);
		}
	}

	/// <summary>
	/// Rows the applet adds to a grid one by one (AddRow, then SetCellData for its cells), and rows
	/// taken from a lookup's table.
	/// </summary>
	public partial class GridState
	{
		/// <summary>Whether a table's columns are matched to the grid's columns by bind path first.</summary>
		public bool UseBindForId;

		/// <summary>
		/// Adds a row with that key (in the column of the rows' keys); its ID, for SetCellData, is
		/// the key.
		/// </summary>
		public string AddRow(string key)
		{
			GridRow row = new GridRow { Index = Rows.Count };
			string keyBind = KeyColumnBind;
			foreach (ColumnInfo c in Columns)
			{
				row.Cells.Add(new GridCell { Column = c, Value = c.Bind != null && c.Bind == keyBind ? (object)key : null });
			}
			Rows.Add(row);
			return key;
		}

		/// <summary>Sets the cell of the column of that ID (or bind path) of the row of that ID.</summary>
		public Result SetCellData(string rowId, string columnId, object value)
		{
			string keyBind = KeyColumnBind;
			foreach (GridRow r in Rows)
			{
				GridCell keyCell = r.Cells[keyBind];
				if (keyCell == null || Converter.CastToString(keyCell.Value) != rowId) continue;
				GridCell cell = r.Cells[columnId];
				if (cell == null) return Result.NoDataFound;
				cell.Value = value;
				return Result.Success;
			}
			return Result.NoDataFound;
		}

		/// <summary>Takes the selected rows out (the rows the user marked for deletion).</summary>
		public void RemoveSelectedRows()
		{
			for (int i = Rows.Count - 1; i >= 0; i--)
			{
				if (!Rows[i].Selected) continue;
				Rows.RemoveAt(i);
				if (i < m_data.Count) m_data.RemoveAt(i);
			}
			for (int i = 0; i < Rows.Count; i++) Rows[i].Index = i;
		}

		/// <summary>
		/// Replaces the rows with those of a table (a DataTable, the first table of a data set, or
		/// a pager's table); with UseBindForId its columns are matched by bind path before ID.
		/// </summary>
		public Result AddData(object data)
		{
			DataTable table = data as DataTable;
			if (table == null && data is DataSet && ((DataSet)data).Tables.Count > 0) table = ((DataSet)data).Tables[0];
			if (table == null && data is DataTablePager) table = ((DataTablePager)data).Table;
			if (table == null) return Result.NoDataFound;
			return AddData(table, false, UseBindForId);
		}
	}

	/// <summary>
	/// Fills a page of a tab pane with a user control: the page of that ID of the pane the event
	/// came from. PreloadChildControls makes the control's controls at once, so the applet finds
	/// them (a grid it fills) while it answers the event.
	/// </summary>
	public class CmdFillTab : PageCommand
	{
		private readonly string m_pane;
		private readonly string m_tab;
		private readonly string m_view;

		public CmdFillTab(string tabPaneId, string tabId, string ascxPath, bool refresh, string title)
		{
			m_pane = tabPaneId;
			m_tab = tabId;
			m_view = ascxPath;
		}

		/// <summary>Nothing runs in the browser: the page shows the control.</summary>
		public override string Script { get { return ""; } }

		/// <summary>
		/// Puts the control into the tab page through the applet of the page answering the request,
		/// and makes its controls now.
		/// </summary>
		public Result PreloadChildControls()
		{
			Page page = HttpContext.Current == null ? null : HttpContext.Current.Handler as Page;
			VisualApplet applet = page == null ? null : page.AppletInstance;
			if (applet == null) return Result.NoDataFound;
			return applet.FillTab(m_pane, m_tab, m_view);
		}
	}
}
