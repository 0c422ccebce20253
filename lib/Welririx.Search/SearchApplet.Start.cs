using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.Core.Data.Paging;
using Welririx.UI.Web.Controls;

namespace Welririx.Search
{
	/// <summary>
	/// A search whose criteria name the classes they are about (the root of its query comes from
	/// them), which can look at its rows before the grid shows them (LoadGridData), and which,
	/// opened as a picker, answers its parent with the results grid and the row picked.
	/// </summary>
	public abstract partial class SearchApplet
	{
		/// <summary>
		/// Puts the root class of each criterion that names its namespace into the query.
		/// </summary>
		private static void RegisterRoots(SqlBuilder builder, IEnumerable wheres)
		{
			foreach (object o in wheres)
			{
				IDOperative op = o as IDOperative;
				if (op == null) continue;
				if (op is DBOperativeCollection)
				{
					RegisterRoots(builder, (DBOperativeCollection)op);
				}
				else if (!String.IsNullOrEmpty(op.Namespace) && !String.IsNullOrEmpty(op.Path))
				{
					builder.AddTableToQuery(op.Namespace, op.Path.Split('.')[0]);
				}
			}
		}

		/// <summary>
		/// Fills the results grid with the rows found. An applet may take rows out first.
		/// </summary>
		protected virtual Result LoadGridData(DataTablePager table, GridState gridState)
		{
			gridState.Fill(table.Table);
			return Result.Success;
		}
	}
}
