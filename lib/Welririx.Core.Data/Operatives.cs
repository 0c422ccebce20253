using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Welririx.Core.Business;

namespace Welririx.Core.Data
{
	public enum ComparisonOperator
	{
		Equal, EqualTo = Equal, Equals = Equal,
		NotEqual, NotEquals = NotEqual,
		GreaterThan, GreaterEq, GreaterThanOrEqual = GreaterEq,
		LessThan, LessEq, LessThanEqual = LessEq, LessThanOrEqual = LessEq,
		Like, Unlike,
		In, NotIn,
		IsNull, IsNot
	}

	public enum Concatinator
	{
		None, And, AND = And, Or, OR = Or
	}

	public enum UnionType
	{
		Union, UnionAll
	}

	/// <summary>
	/// A term of a query on an object path ("ProjectApplication.Address.StreetName") of the
	/// components of a namespace ("CDR.Project"). On its own it names a column (order by).
	/// </summary>
	public partial class IDOperative
	{
		public string Namespace;
		public string Path;

		public IDOperative(string ns, string path)
		{
			Namespace = ns;
			Path = path;
		}

		public virtual string ToSql(SqlBuilder builder, List<object> parms)
		{
			return builder.ColumnFor(Namespace, Path);
		}
	}

	/// <summary>
	/// A comparison of the column an object path names with a value, the value passed as a
	/// parameter. Like takes * or % as wildcards and matches the start of the text when it has
	/// none.
	/// </summary>
	public partial class IDOperativeByCommonID : IDOperative
	{
		public readonly ComparisonOperator Operator;
		public readonly object Value;

		public IDOperativeByCommonID(string ns, string path, ComparisonOperator op, object value) : base(ns, path)
		{
			Operator = op;
			Value = value;
		}

		public override string ToSql(SqlBuilder builder, List<object> parms)
		{
			string col = builder.ColumnFor(Namespace, Path);
			if (IsTableOnly) return "";
			object v = Value;
			if (v != null && v.GetType().IsEnum) v = Convert.ToInt32(v);
			bool isNull = v == null || (v is string && String.Equals((string)v, "null", StringComparison.OrdinalIgnoreCase));
			switch (Operator)
			{
				case ComparisonOperator.IsNull: return col + " IS NULL";
				case ComparisonOperator.IsNot: return isNull ? col + " IS NOT NULL" : "(" + col + " IS DISTINCT FROM " + Param(parms, v) + ")";
				case ComparisonOperator.In:
				case ComparisonOperator.NotIn:
					string[] list = ToList(v);
					return (Operator == ComparisonOperator.NotIn ? "NOT " : "") + "(CAST(" + col + " AS text) = ANY(" + Param(parms, list) + "))";
				case ComparisonOperator.Like:
				case ComparisonOperator.Unlike:
					string pattern = Converter.CastToString(v).Replace('*', '%');
					if (pattern.IndexOf('%') < 0) pattern += "%";
					return "CAST(" + col + " AS text) " + (Operator == ComparisonOperator.Unlike ? "NOT " : "") + "ILIKE " + Param(parms, pattern);
			}
			if (isNull)
			{
				return col + (Operator == ComparisonOperator.NotEqual ? " IS NOT NULL" : " IS NULL");
			}
			// The value is taken as the column's type: "Y" for a bool column is true.
			Type type = builder.PropertyTypeFor(Namespace, Path);
			if (ComponentMeta.IsScalar(type)) v = Converter.ChangeType(v, type);
			if (v != null && v.GetType().IsEnum) v = Convert.ToInt32(v);
			string sqlOp;
			switch (Operator)
			{
				case ComparisonOperator.NotEqual: sqlOp = " <> "; break;
				case ComparisonOperator.GreaterThan: sqlOp = " > "; break;
				case ComparisonOperator.GreaterEq: sqlOp = " >= "; break;
				case ComparisonOperator.LessThan: sqlOp = " < "; break;
				case ComparisonOperator.LessEq: sqlOp = " <= "; break;
				default: sqlOp = " = "; break;
			}
			return col + sqlOp + Param(parms, v);
		}

		private static string[] ToList(object v)
		{
			List<string> list = new List<string>();
			IEnumerable e = v as IEnumerable;
			if (e != null && !(v is string))
			{
				foreach (object o in e) list.Add(Converter.CastToString(o is Enum ? (object)Convert.ToInt32(o) : o));
			}
			else
			{
				list.Add(Converter.CastToString(v));
			}
			return list.ToArray();
		}

		internal static string Param(List<object> parms, object v)
		{
			parms.Add(v);
			return "@p" + (parms.Count - 1);
		}
	}

	/// <summary>
	/// Terms that all must hold (AND). A collection added to another stands as one term.
	/// </summary>
	public partial class DBOperativeCollection : IDOperative, IEnumerable
	{
		private readonly ArrayList m_items = new ArrayList();

		public DBOperativeCollection() : base(null, null)
		{
		}

		public int Count { get { return m_items.Count; } }
		public IDOperative this[int index] { get { return (IDOperative)m_items[index]; } }
		public void Add(IDOperative op) { m_items.Add(op); }
		public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }

		protected virtual string Joiner { get { return " AND "; } }

		public override string ToSql(SqlBuilder builder, List<object> parms)
		{
			StringBuilder sb = new StringBuilder();
			foreach (IDOperative op in m_items)
			{
				string term = op.ToSql(builder, parms);
				if (String.IsNullOrEmpty(term)) continue;
				if (sb.Length > 0) sb.Append(Joiner);
				sb.Append(term);
			}
			return sb.Length == 0 ? "" : "(" + sb + ")";
		}
	}

	/// <summary>
	/// A group of terms joined by the inner concatinator, standing as one term of the
	/// collection it is added to.
	/// </summary>
	public class IDOpNestCollection : DBOperativeCollection
	{
		public readonly Concatinator Inner;
		public readonly Concatinator Outer;

		public IDOpNestCollection(DBOperativeCollection items, Concatinator inner, Concatinator outer)
		{
			Inner = inner;
			Outer = outer;
			foreach (IDOperative op in items) Add(op);
		}

		protected override string Joiner { get { return Inner == Concatinator.Or ? " OR " : " AND "; } }
	}
}
