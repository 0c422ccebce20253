using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Text;
using System.Web;
using System.Web.UI;
using Welririx.Core;
using Welririx.UI.Web;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// The kind of values a grid column holds.
	/// </summary>
	public enum DataType
	{
		Text = 0,
		Number = 1,
		Date = 2,
		Boolean = 3
	}

	#region Columns
	/// <summary>
	/// A column made by the applet (ID, title, the name of its value in the rows), how it shows
	/// (HideAlways, Width, UseHTMLEditor) and the applet a value of it opens (Zoom, on the row's
	/// ZoomColumn value).
	/// </summary>
	public partial class GridColumn
	{
		public GridColumn()
		{
		}

		public GridColumn(string id, string title, string bind)
		{
			ID = id;
			Title = title;
			Bind = bind;
		}

		public DataType DataType { get; set; }

		/// <summary>A column never shown: it holds a key the rows are matched by.</summary>
		public bool HideAlways
		{
			get { return Hidden; }
			set { Hidden = value; ShowInGrid(!value); }
		}

		public System.Web.UI.WebControls.Unit Width { get; set; }

		/// <summary>The column whose value the Zoom applet is opened with.</summary>
		public string ZoomColumn { get; set; }

		/// <summary>The applet a value of the column opens.</summary>
		public string Zoom { get; set; }

		/// <summary>The values are formatted text.</summary>
		public bool UseHTMLEditor { get; set; }

		/// <summary>The name of the value of a row the column shows: its bind path, else its ID.</summary>
		internal string ValueName { get { return String.IsNullOrEmpty(Bind) ? ID : Bind; } }
	}

	/// <summary>
	/// The columns of a grid; a column added is put into the grid.
	/// </summary>
	public class GridColumnCollection : IEnumerable
	{
		private readonly Grid m_grid;

		public GridColumnCollection(Grid grid)
		{
			m_grid = grid;
		}

		private List<GridColumn> List
		{
			get
			{
				List<GridColumn> list = new List<GridColumn>();
				foreach (Control c in m_grid.Controls)
				{
					if (c is GridColumn) list.Add((GridColumn)c);
				}
				return list;
			}
		}

		public int Count { get { return List.Count; } }
		public GridColumn this[int index] { get { return List[index]; } }

		public void Add(GridColumn column)
		{
			if (column != null) m_grid.Controls.Add(column);
		}

		public IEnumerator GetEnumerator()
		{
			return List.GetEnumerator();
		}
	}

	/// <summary>
	/// The rows under each row of a grid (the grid's SubDataSource), in columns of their own: a row
	/// of the sub data comes under the grid's row whose PrimaryColumn value it has.
	/// </summary>
	public class GridSubColumnBind : GridColumn
	{
		private readonly List<GridColumn> m_columns = new List<GridColumn>();

		/// <summary>The column (in the rows and the sub rows) the sub rows are matched by.</summary>
		public string PrimaryColumn { get; set; }

		public List<GridColumn> Columns { get { return m_columns; } }

		/// <summary>The sub rows take the colours the applet gives them (SetRowForeground).</summary>
		public void AddStyleColumn()
		{
			HasStyles = true;
		}

		public bool HasStyles { get; private set; }
	}
	#endregion

	#region Grid state
	/// <summary>
	/// The sub rows of a grid and the colours and styles the applet gives its rows and cells.
	/// </summary>
	public partial class GridState
	{
		[NonSerialized] private DataTable m_subData;
		private readonly Dictionary<string, string> m_rowStyles = new Dictionary<string, string>();
		private readonly Dictionary<string, string> m_cellStyles = new Dictionary<string, string>();
		[NonSerialized] private Dictionary<DataRow, string> m_subRowStyles;

		/// <summary>The rows shown under the grid's rows (see GridSubColumnBind).</summary>
		public DataTable SubDataSource
		{
			get { return m_subData; }
			set { m_subData = value; m_subRowStyles = null; }
		}

		/// <summary>Colours the text of a cell of the row of that key.</summary>
		public Result SetCellForeground(string rowKey, string columnId, Color color)
		{
			m_cellStyles[(rowKey ?? "") + "|" + columnId] = "color:" + ColorTranslator.ToHtml(color);
			return Result.Success;
		}

		/// <summary>Colours the text of the row of that key.</summary>
		public Result SetRowForeground(string rowKey, Color color)
		{
			return AddRowStyle(rowKey, "color:" + ColorTranslator.ToHtml(color));
		}

		public Result SetRowBackground(string rowKey, Color color)
		{
			return AddRowStyle(rowKey, "background-color:" + ColorTranslator.ToHtml(color));
		}

		public Result SetRowStyle(string rowKey, bool bold, bool italic, bool underline)
		{
			return AddRowStyle(rowKey, (bold ? "font-weight:bold;" : "") + (italic ? "font-style:italic;" : "") + (underline ? "text-decoration:underline" : ""));
		}

		private Result AddRowStyle(string rowKey, string style)
		{
			string key = rowKey ?? "";
			string old;
			m_rowStyles[key] = m_rowStyles.TryGetValue(key, out old) ? old + ";" + style : style;
			return Result.Success;
		}

		/// <summary>Colours the text of a sub row.</summary>
		public Result SetRowForeground(DataRow subRow, Color color)
		{
			if (subRow == null) return Result.NoDataFound;
			if (m_subRowStyles == null) m_subRowStyles = new Dictionary<DataRow, string>();
			m_subRowStyles[subRow] = "color:" + ColorTranslator.ToHtml(color);
			return Result.Success;
		}

		/// <summary>The style attribute of a cell: its row's style and its own; "" with none.</summary>
		public string CellStyle(GridRow row, GridCell cell)
		{
			GridCell keyCell = row.Cells[KeyColumnBind];
			string key = keyCell == null ? "" : Converter.CastToString(keyCell.Value);
			string style = "", s;
			if (m_rowStyles.TryGetValue(key, out s)) style += s;
			if (m_cellStyles.TryGetValue(key + "|" + cell.Column.ID, out s)) style += (style.Length > 0 ? ";" : "") + s;
			return style.Length == 0 ? "" : " style=\"" + HttpUtility.HtmlAttributeEncode(style) + "\"";
		}

		/// <summary>The style of a sub row; null with none.</summary>
		public string SubRowStyle(DataRow subRow)
		{
			string s;
			return m_subRowStyles != null && m_subRowStyles.TryGetValue(subRow, out s) ? s : null;
		}
	}
	#endregion

	#region Grid
	/// <summary>
	/// A grid the applet fills while its view is being made: its rows (State) are there before the
	/// page shows it; the rows under its rows (SubDataSource) show in the columns of its
	/// GridSubColumnBind; the applet colours rows and cells.
	/// </summary>
	public partial class Grid
	{
		/// <summary>The grid's value in the applet's context, entered there if it has none yet.</summary>
		private GridState CurrentState
		{
			get
			{
				if (m_state != null) return m_state;
				VisualContext ctx = EditBox.HostContext(this);
				if (ctx == null) return null;
				if (!(ctx.ControlValues[ClientID] is GridState)) Register(ctx);
				m_state = ctx.ControlValues[ClientID] as GridState;
				return m_state;
			}
		}

		public DataTable SubDataSource
		{
			get { return CurrentState == null ? null : CurrentState.SubDataSource; }
			set { if (CurrentState != null) CurrentState.SubDataSource = value; }
		}

		public Result SetRowForeground(DataRow subRow, Color color)
		{
			return CurrentState == null ? Result.NoDataFound : CurrentState.SetRowForeground(subRow, color);
		}

		public Result SetRowForeground(string rowKey, Color color)
		{
			return CurrentState == null ? Result.NoDataFound : CurrentState.SetRowForeground(rowKey, color);
		}

		public Result SetRowBackground(string rowKey, Color color)
		{
			return CurrentState == null ? Result.NoDataFound : CurrentState.SetRowBackground(rowKey, color);
		}

		public Result SetRowStyle(string rowKey, bool bold, bool italic, bool underline)
		{
			return CurrentState == null ? Result.NoDataFound : CurrentState.SetRowStyle(rowKey, bold, italic, underline);
		}

		public Result SetCellForeground(string rowKey, string columnId, Color color)
		{
			return CurrentState == null ? Result.NoDataFound : CurrentState.SetCellForeground(rowKey, columnId, color);
		}

		/// <summary>
		/// Writes the sub rows that come under a row: a table of the visible columns of the grid's
		/// GridSubColumnBind, each sub row in its colour (else the grid's ForeColor).
		/// </summary>
		private void RenderSubRows(HtmlTextWriter w, GridState gs, GridState.GridRow row)
		{
			DataTable sub = gs.SubDataSource;
			GridSubColumnBind bind = null;
			foreach (Control c in Controls)
			{
				if (c is GridSubColumnBind) bind = (GridSubColumnBind)c;
			}
			if (sub == null || bind == null || String.IsNullOrEmpty(bind.PrimaryColumn) || !sub.Columns.Contains(bind.PrimaryColumn)) return;
			GridState.GridCell keyCell = row.Cells[bind.PrimaryColumn];
			string key = keyCell == null ? null : Converter.CastToString(keyCell.Value);
			List<DataRow> rows = new List<DataRow>();
			foreach (DataRow dr in sub.Rows)
			{
				if (key != null && Converter.CastToString(dr[bind.PrimaryColumn]) == key) rows.Add(dr);
			}
			if (rows.Count == 0) return;
			List<GridColumn> columns = bind.Columns.FindAll(c => !c.HideAlways);
			string defaultStyle = ForeColor.IsEmpty ? null : "color:" + ColorTranslator.ToHtml(ForeColor);
			StringBuilder sb = new StringBuilder();
			sb.Append("<tr class=\"subrows\"><td></td><td colspan=\"").Append(row.Cells.Count).Append("\"><table class=\"subgrid\"><thead><tr>");
			foreach (GridColumn c in columns) sb.Append("<th>").Append(HttpUtility.HtmlEncode(c.Title ?? c.ID)).Append("</th>");
			sb.Append("</tr></thead><tbody>");
			foreach (DataRow dr in rows)
			{
				string style = (bind.HasStyles ? gs.SubRowStyle(dr) : null) ?? defaultStyle;
				sb.Append("<tr class=\"subrow\"").Append(style == null ? "" : " style=\"" + HttpUtility.HtmlAttributeEncode(style) + "\"").Append(">");
				foreach (GridColumn c in columns)
				{
					object v = sub.Columns.Contains(c.ValueName) ? dr[c.ValueName] : null;
					sb.Append("<td>").Append(HttpUtility.HtmlEncode(Converter.CastToString(v))).Append("</td>");
				}
				sb.Append("</tr>");
			}
			sb.Append("</tbody></table></td></tr>");
			w.Write(sb.ToString());
		}
	}
	#endregion
}
