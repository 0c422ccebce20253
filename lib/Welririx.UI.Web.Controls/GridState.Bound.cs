using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A grid bound to a collection of the applet's components (Bind: "ProjectApplication.Details")
	/// has a row an item, its columns bound to paths of the item; Refresh fills it again from the
	/// collection. A grid the applet fills itself takes a table (AddData). The keys of the rows the
	/// user selected are the grid's DeletedKeys when a delete command is pressed.
	/// </summary>
	public partial class GridState
	{
		/// <summary>Rows the applet gets from a grid: none are edited in the grid itself.</summary>
		[Serializable]
		public class GridRowCollection : List<GridRow>
		{
		}

		/// <summary>A row of the table the applet filled the grid with.</summary>
		[Serializable]
		public class GridDataRow
		{
			public DataRow Row;
		}

		#region Members
		[NonSerialized] private ComponentList m_source;
		private readonly List<GridDataRow> m_data = new List<GridDataRow>();
		#endregion

		/// <summary>The client ID of the grid.</summary>
		public string ID;
		/// <summary>The path of the collection the grid shows; null when the applet fills it.</summary>
		public string Bind;
		/// <summary>The applet a row's Open button starts with the row's key.</summary>
		public string InfoViewer;
		/// <summary>The column the user last zoomed into.</summary>
		public string LastZoomColumn;

		/// <summary>The path of the column that holds the rows' keys.</summary>
		public string PrimaryColumn { get { return KeyColumnBind; } }

		/// <summary>The keys of the selected rows.</summary>
		public ArrayList DeletedKeys
		{
			get
			{
				ArrayList keys = new ArrayList();
				string bind = KeyColumnBind;
				foreach (GridRow r in SelectedRows)
				{
					GridCell cell = r.Cells[bind];
					if (cell != null && cell.Value != null) keys.Add(cell.Value);
				}
				return keys;
			}
		}

		public GridRowCollection AddedRows { get { return new GridRowCollection(); } }
		public GridRowCollection UpdatedRows { get { return new GridRowCollection(); } }

		/// <summary>The rows of the table the applet filled the grid with.</summary>
		public List<GridDataRow> Data { get { return m_data; } }

		public Result ClearSelections()
		{
			Select(new int[0]);
			return Result.Success;
		}

		/// <summary>Sets a cell of the row whose key is given.</summary>
		public Result SetCellValue(string rowKey, ColumnInfo column, object value)
		{
			foreach (GridRow r in Rows)
			{
				GridCell keyCell = r.Cells[KeyColumnBind];
				if (keyCell == null || Converter.CastToString(keyCell.Value) != rowKey) continue;
				foreach (GridCell c in r.Cells)
				{
					if (c.Column == column) c.Value = value;
				}
				return Result.Success;
			}
			return Result.NoDataFound;
		}

		#region Bound rows
		/// <summary>
		/// Fills the rows again from the collection the grid is bound to, among these components.
		/// </summary>
		public Result Refresh(ComponentList components)
		{
			m_source = components;
			return Fill(Binding.ResolveCollection(m_source, Bind));
		}

		/// <summary>
		/// Fills the rows again from the bound collection as it is, its unsaved changes included (a
		/// caller loads it again where the database changed; the callers pass true, and the flag
		/// changes nothing); a grid the applet fills keeps its rows.
		/// </summary>
		public Result Refresh(bool asTheyAre)
		{
			IComponentCollection coll = Binding.ResolveCollection(m_source, Bind);
			if (coll == null) return Result.NoDataFound;
			return Fill(coll);
		}

		private Result Fill(IComponentCollection coll)
		{
			if (coll == null) return Result.NoDataFound;
			if (String.IsNullOrEmpty(KeyBind)) KeyBind = ComponentMeta.For(((ComponentCollection)coll).ItemClass).KeyProperty;
			if (!Columns.Exists(c => c.Bind == KeyBind)) AddColumn(null, KeyBind, null).Visible = false;
			// The rows of the keys selected stay selected when the rows are made again.
			List<string> selected = new List<string>();
			foreach (GridRow r in SelectedRows)
			{
				GridCell keyCell = r.Cells[KeyBind];
				if (keyCell != null && keyCell.Value != null) selected.Add(Converter.CastToString(keyCell.Value));
			}
			Rows.Clear();
			m_data.Clear();
			foreach (object item in coll)
			{
				GridRow row = new GridRow { Index = Rows.Count };
				foreach (ColumnInfo c in Columns)
				{
					object v = String.IsNullOrEmpty(c.Bind) ? null : Binding.ValueOf(item, c.Bind);
					row.Cells.Add(new GridCell { Column = c, Value = v is DateTime && (DateTime)v == DateTime.MinValue ? null : v });
				}
				GridCell key = row.Cells[KeyBind];
				row.Selected = key != null && key.Value != null && selected.Contains(Converter.CastToString(key.Value));
				Rows.Add(row);
			}
			return Result.Success;
		}

		/// <summary>
		/// Puts the values typed into the cells of the editable columns (posted under the grid's
		/// name, the row's index and the column's ID) into the items of the bound collection that
		/// the rows show.
		/// </summary>
		public void TakeTypedValues(NameValueCollection form, string name, ComponentList components)
		{
			IComponentCollection coll = Binding.ResolveCollection(components, Bind);
			if (coll == null) return;
			string keyBind = KeyColumnBind;
			foreach (object item in coll)
			{
				string key = Converter.CastToString(Binding.ValueOf(item, keyBind));
				GridRow row = Rows.Find(r => r.Cells[keyBind] != null && Converter.CastToString(r.Cells[keyBind].Value) == key);
				if (row == null) continue;
				foreach (GridCell cell in row.Cells)
				{
					string typed = cell.Column.Editable ? form[name + "$" + row.Index + "$" + cell.Column.ID] : null;
					if (typed != null) Binding.TrySetValueOf(item, cell.Column.Bind, typed);
				}
			}
		}

		/// <summary>
		/// Fills the rows from a table whose columns are named by column ID (or bind path); with
		/// append the rows are added to those there.
		/// </summary>
		public Result AddData(DataTable table, bool append)
		{
			return AddData(table, append, false);
		}

		/// <summary>The rows of a table, its columns matched by bind path first with bindFirst.</summary>
		private Result AddData(DataTable table, bool append, bool bindFirst)
		{
			if (!append)
			{
				Rows.Clear();
				m_data.Clear();
			}
			foreach (DataRow dr in table.Rows)
			{
				GridRow row = new GridRow { Index = Rows.Count };
				foreach (ColumnInfo c in Columns)
				{
					object v = null;
					string first = bindFirst ? c.Bind : c.ID, second = bindFirst ? c.ID : c.Bind;
					if (first != null && table.Columns.Contains(first)) v = dr[first];
					else if (second != null && table.Columns.Contains(second)) v = dr[second];
					row.Cells.Add(new GridCell { Column = c, Value = v is DBNull ? null : v });
				}
				Rows.Add(row);
				m_data.Add(new GridDataRow { Row = dr });
			}
			return Result.Success;
		}
		#endregion
	}
}
