using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using Welririx.Core;
using Welririx.Core.Data;
using Welririx.UI.Web;
using Welririx.UI.Web.Controls;
using Welririx.UI.Web.Events;

namespace Welririx.Search
{
	/// <summary>
	/// The base of a search: every filled field of the form that is bound to an object path adds
	/// a criterion (text: starts with, numbers: equals, a range: from and to), and the rows found
	/// fill the results grid, one column a bound GridColumn.
	/// </summary>
	public abstract partial class SearchApplet : VisualApplet
	{
		/// <summary>Select each row once when joins could repeat it.</summary>
		protected bool UseDistinctSelect { get; set; }

		/// <summary>The ID of the results grid.</summary>
		protected virtual string SearchGridID { get { return "gdSearch"; } }

		/// <summary>
		/// Runs the search with the form's criteria alone.
		/// </summary>
		public virtual Result PerformSearch()
		{
			return PerformSearch(new DBOperativeCollection(), false);
		}

		/// <summary>
		/// Runs the search with the form's criteria and the applet's own.
		/// </summary>
		public Result PerformSearch(DBOperativeCollection opWhere, bool formOnly, SqlBuilder builder)
		{
			ArrayList wheres = new ArrayList();
			wheres.Add(opWhere);
			return PerformSearch(wheres, builder, UnionType.Union);
		}

		/// <summary>
		/// Runs one select a criteria collection, joined by a union; the form's criteria go into
		/// each.
		/// </summary>
		public Result PerformSearch(ArrayList wheres, SqlBuilder builder, UnionType union)
		{
			Result result = Result.Success;
			try
			{
				GridState gs = ResultsGrid();
				if (gs == null) return new Result(this, 1, ResultSeverity.Error, "The search has no results grid.");
				RegisterRoots(builder, wheres);
				List<IDOperative> all = new List<IDOperative>();
				foreach (DBOperativeCollection where in wheres)
				{
					DBOperativeCollection ops = new DBOperativeCollection();
					foreach (IDOperative op in where) ops.Add(op);
					AddFormCriteria(ops, builder);
					all.Add(ops);
				}
				List<string> paths = new List<string>();
				foreach (GridState.ColumnInfo c in gs.Columns)
				{
					if (!String.IsNullOrEmpty(c.Bind) && !paths.Contains(c.Bind)) paths.Add(c.Bind);
				}
				List<object> parms = new List<object>();
				string sql = builder.BuildSelect(paths, all, UseDistinctSelect, union, parms);
				DataTable table = Database.Query(sql, parms);
				result = LoadGridData(new Welririx.Core.Data.Paging.DataTablePager(table, gs), gs);
				if (table.Rows.Count == 0) result = Result.NoDataFound;
			}
			catch (Exception ex)
			{
				OpenErrorBox(ex);
				result = Result.FromException(ex);
			}
			return result;
		}

		/// <summary>
		/// Opens the system's search popup on the components an object path ends in
		/// ("ProjectApplication.Parcel.ParcelID": parcels by parcel ID); the callback gets the
		/// popup's grid with the row the user picked.
		/// </summary>
		public Result SystemPopupSearch(string className, string path, EventDelegate callback)
		{
			return CallChildApplet("Welririx.Search.SystemPopupSearchApplet", callback, className, path);
		}

		private GridState ResultsGrid()
		{
			foreach (DictionaryEntry de in VContext.ControlValues)
			{
				if (de.Key.ToString().EndsWith(SearchGridID) && de.Value is GridState) return (GridState)de.Value;
			}
			return null;
		}

		/// <summary>
		/// A criterion for each filled field bound to an object path.
		/// </summary>
		private void AddFormCriteria(DBOperativeCollection ops, SqlBuilder builder)
		{
			foreach (DictionaryEntry de in VContext.ControlBinds)
			{
				string key = de.Key.ToString();
				string path = (string)de.Value;
				string value = Converter.CastToString(VContext.ControlValues[key]).Trim();
				if (value.Length == 0 || String.IsNullOrEmpty(path)) continue;
				Type type = builder.PropertyTypeFor(null, path);
				Type t = Nullable.GetUnderlyingType(type) ?? type;
				if (key.EndsWith("_From"))
				{
					ops.Add(new IDOperativeByCommonID(null, path, ComparisonOperator.GreaterEq, Converter.ChangeType(value, t)));
				}
				else if (key.EndsWith("_To"))
				{
					object to = Converter.ChangeType(value, t);
					if (to is DateTime) to = ((DateTime)to).Date.AddDays(1).AddTicks(-1);
					ops.Add(new IDOperativeByCommonID(null, path, ComparisonOperator.LessEq, to));
				}
				else if (t == typeof(string))
				{
					ops.Add(new IDOperativeByCommonID(null, path, ComparisonOperator.Like, value));
				}
				else
				{
					ops.Add(new IDOperativeByCommonID(null, path, ComparisonOperator.Equal, Converter.ChangeType(value, t)));
				}
			}
		}
	}
}
