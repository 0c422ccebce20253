using System;
using System.Data;

namespace Welririx.Core.Data.Paging
{
	/// <summary>
	/// A collection that can load its rows a page at a time.
	/// </summary>
	public interface IPager
	{
		/// <summary>Whether the rows are loaded a page at a time.</summary>
		bool AutoPage { get; set; }
		/// <summary>Loads all rows at once from now on.</summary>
		void DisableAutoPage();
	}

	/// <summary>
	/// The rows of a search for a grid: a table whose columns are named by the grid's bind paths
	/// and, where a column has an ID, by that ID too.
	/// </summary>
	public class DataTablePager
	{
		private readonly DataTable m_table;

		public DataTablePager(DataTable table)
		{
			m_table = table;
		}

		/// <summary>
		/// The rows of a search for a grid: a column of the grid that has an ID gets a copy of its
		/// values under that ID.
		/// </summary>
		public DataTablePager(DataTable table, Welririx.UI.Web.Controls.GridState grid) : this(table)
		{
			foreach (Welririx.UI.Web.Controls.GridState.ColumnInfo c in grid.Columns)
			{
				if (String.IsNullOrEmpty(c.ID) || String.IsNullOrEmpty(c.Bind) || table.Columns.Contains(c.ID) || !table.Columns.Contains(c.Bind)) continue;
				DataColumn copy = table.Columns.Add(c.ID, table.Columns[c.Bind].DataType);
				foreach (DataRow row in table.Rows) row[copy] = row[c.Bind];
			}
		}

		public DataTable Table { get { return m_table; } }
		public DataRowCollection Rows { get { return m_table.Rows; } }
	}
}
