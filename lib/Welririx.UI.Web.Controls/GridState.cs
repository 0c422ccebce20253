using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// The value of a grid: its columns (ID and bound object path), its rows and which rows the
	/// user selected. The applet fills the rows; the page posts the selection back.
	/// </summary>
	[Serializable]
	public partial class GridState
	{
		[Serializable]
		public class ColumnInfo
		{
			public string ID;
			public string Bind;
			public string Title;
			public bool Visible = true;
			/// <summary>The cells are typed in (see Grid.CanEdit) and go into the bound items.</summary>
			public bool Editable;
		}

		[Serializable]
		public class GridCell
		{
			public ColumnInfo Column;
			public object Value;
		}

		[Serializable]
		public class GridCellCollection : IEnumerable
		{
			private readonly List<GridCell> m_cells = new List<GridCell>();
			public void Add(GridCell cell) { m_cells.Add(cell); }
			public int Count { get { return m_cells.Count; } }
			public GridCell this[int index] { get { return m_cells[index]; } }
			/// <summary>The cell of the column bound to that path (or with that ID).</summary>
			public GridCell this[string bind]
			{
				get
				{
					foreach (GridCell c in m_cells)
					{
						if (c.Column.Bind == bind || c.Column.ID == bind) return c;
					}
					return null;
				}
			}
			public IEnumerator GetEnumerator() { return m_cells.GetEnumerator(); }
		}

		[Serializable]
		public class GridRow
		{
			public readonly GridCellCollection Cells = new GridCellCollection();
			public bool Selected;
			public int Index;
		}

		public readonly List<ColumnInfo> Columns = new List<ColumnInfo>();
		public readonly List<GridRow> Rows = new List<GridRow>();
		/// <summary>The object path of the column that holds each row's key.</summary>
		public string KeyBind;

		public List<GridRow> SelectedRows
		{
			get { return Rows.FindAll(r => r.Selected); }
		}

		/// <summary>The key of the first selected row; null with none selected.</summary>
		public object SelectedKey
		{
			get
			{
				List<GridRow> sel = SelectedRows;
				if (sel.Count == 0) return null;
				GridCell cell = sel[0].Cells[KeyColumnBind];
				return cell == null ? null : cell.Value;
			}
		}

		private string KeyColumnBind
		{
			get
			{
				if (!String.IsNullOrEmpty(KeyBind)) return KeyBind;
				foreach (ColumnInfo c in Columns)
				{
					if (c.Bind != null && c.Bind.EndsWith("Key")) return c.Bind;
				}
				return Columns.Count > 0 ? Columns[0].Bind : null;
			}
		}

		public ColumnInfo AddColumn(string id, string bind, string title)
		{
			ColumnInfo c = new ColumnInfo { ID = id, Bind = bind, Title = title };
			Columns.Add(c);
			return c;
		}

		public void Clear()
		{
			Rows.Clear();
		}

		/// <summary>
		/// Replaces the rows with those of a table whose columns are named by bind path.
		/// </summary>
		public void Fill(DataTable table)
		{
			Rows.Clear();
			foreach (DataRow dr in table.Rows)
			{
				GridRow row = new GridRow { Index = Rows.Count };
				foreach (ColumnInfo c in Columns)
				{
					object v = c.Bind != null && table.Columns.Contains(c.Bind) ? dr[c.Bind] : null;
					row.Cells.Add(new GridCell { Column = c, Value = v is DBNull ? null : v });
				}
				Rows.Add(row);
			}
		}

		/// <summary>
		/// Marks the rows of those indexes selected and the others not.
		/// </summary>
		public void Select(IEnumerable<int> indexes)
		{
			foreach (GridRow r in Rows) r.Selected = false;
			foreach (int i in indexes)
			{
				if (i >= 0 && i < Rows.Count) Rows[i].Selected = true;
			}
		}
	}
}
