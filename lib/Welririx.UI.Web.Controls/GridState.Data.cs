using System;
using System.Data;
using Welririx.Core;

namespace Welririx.UI.Web.Controls
{
	/// <summary>
	/// A grid's rows taken from a table in place of those it has, and a grid emptied of its rows
	/// (it keeps its columns) so that it is filled again.
	/// </summary>
	public partial class GridState
	{
		/// <summary>Replaces the rows with those of the table.</summary>
		public Result AddData(DataTable table)
		{
			return AddData(table, false);
		}

		/// <summary>Takes the rows out; the columns stay.</summary>
		public void ClearData()
		{
			Rows.Clear();
			m_data.Clear();
		}
	}

	public partial class Grid
	{
		/// <summary>Replaces the rows the grid shows with those of the table.</summary>
		public Result AddData(DataTable table)
		{
			return AddData(table, false);
		}
	}
}
