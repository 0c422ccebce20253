using System;
using System.Collections.Generic;

namespace Welririx.Core.Data
{
	public partial class IDOperativeByCommonID
	{
		private readonly bool m_tableOnly;

		/// <summary>
		/// A term that only puts the tables of the path into the query (no comparison).
		/// </summary>
		public IDOperativeByCommonID(string ns, string path) : base(ns, path)
		{
			m_tableOnly = true;
		}

		/// <summary>True for a term that only puts its tables into the query.</summary>
		public bool IsTableOnly { get { return m_tableOnly; } }
	}
}

namespace Welririx.Core.Data
{
	public partial class IDOperative
	{
		/// <summary>The value a comparison compares with; null for a term without one.</summary>
		public object Value
		{
			get
			{
				IDOperativeByCommonID comparison = this as IDOperativeByCommonID;
				return comparison == null ? null : comparison.Value;
			}
		}
	}

	public partial class DBOperativeCollection
	{
		public void RemoveAt(int index)
		{
			m_items.RemoveAt(index);
		}
	}

	/// <summary>
	/// A condition written out in SQL, added to the terms as it is (a leading AND is the joiner's).
	/// </summary>
	public class IDOpFreeForm : IDOperative
	{
		private readonly string m_sql;

		public IDOpFreeForm(string sql) : base(null, null)
		{
			m_sql = sql ?? "";
		}

		public override string ToSql(SqlBuilder builder, List<object> parms)
		{
			string sql = m_sql.Trim();
			if (sql.StartsWith("AND ", StringComparison.OrdinalIgnoreCase)) sql = sql.Substring(4);
			return sql.Length == 0 ? "" : "(" + sql + ")";
		}
	}
}
