using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Welririx.Core.Business;

namespace Welririx.Core.Data
{
	/// <summary>
	/// Builds a select from object paths. The first name of a path is a component class of the
	/// namespace given ("CDR.Project" + "ProjectApplication" is Welririx.CDR.Project.ProjectApplication);
	/// each further name is a component property (a join on its foreign key), a collection
	/// property (a join on the child rows) or, last, a column. Every join is a left join, so a
	/// missing part leaves the row in.
	/// </summary>
	public class SqlBuilder
	{
		#region Members
		private readonly Dictionary<string, Type> m_roots = new Dictionary<string, Type>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, string> m_aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, Type> m_aliasClass = new Dictionary<string, Type>();
		private readonly List<string> m_joins = new List<string>();
		private readonly List<IDOperative> m_orderBy = new List<IDOperative>();
		private string m_rootName;
		#endregion

		public SqlBuilder()
		{
		}

		public SqlBuilder(object provider)
		{
		}

		/// <summary>
		/// The component class that the first name of a path stands for.
		/// </summary>
		public static Type RootClass(string ns, string name)
		{
			Type t = ServerApplication.FindType("Welririx." + ns + "." + name) ?? ServerApplication.FindType(ns + "." + name);
			if (t == null) throw new ArgumentException("No component " + name + " in " + ns + ".");
			return ServerApplication.ResolveClass(t);
		}

		/// <summary>
		/// Joins every table on the path into the query.
		/// </summary>
		public void AddTableToQuery(string ns, string path)
		{
			Alias(ns, path.Split('.'), path.Split('.').Length);
		}

		public void AddOrderBy(IDOperative op)
		{
			m_orderBy.Add(op);
		}

		/// <summary>
		/// The alias of the table the first n names of the path lead to, joining what is missing.
		/// </summary>
		private string Alias(string ns, string[] names, int n)
		{
			string root = names[0];
			Type rootClass;
			if (!m_roots.TryGetValue(root, out rootClass))
			{
				if (ns == null) throw new ArgumentException("Unknown object path " + String.Join(".", names) + ".");
				rootClass = RootClass(ns, root);
				m_roots[root] = rootClass;
			}
			if (m_rootName == null) m_rootName = root;
			if (!String.Equals(root, m_rootName, StringComparison.OrdinalIgnoreCase))
				throw new ArgumentException("A query has one root: " + m_rootName + ", not " + root + ".");
			string path = root;
			string alias;
			if (!m_aliases.TryGetValue(path, out alias))
			{
				alias = "t0";
				m_aliases[path] = alias;
				m_aliasClass[alias] = rootClass;
			}
			for (int i = 1; i < n; i++)
			{
				string parentAlias = alias;
				path += "." + names[i];
				if (m_aliases.TryGetValue(path, out alias)) continue;
				ComponentMeta meta = ComponentMeta.For(m_aliasClass[parentAlias]);
				alias = "t" + m_aliases.Count;
				Type cls;
				string on;
				if (meta.References.ContainsKey(names[i]))
				{
					cls = meta.ReferenceClass(names[i]);
					on = alias + "." + ComponentMeta.For(cls).KeyColumn + " = " + parentAlias + "." + ComponentMeta.ForeignKeyOf(names[i]);
				}
				else if (meta.Collections.ContainsKey(names[i]))
				{
					string parentColumn;
					cls = meta.CollectionItemClass(names[i], out parentColumn);
					on = alias + "." + parentColumn + " = " + parentAlias + "." + meta.KeyColumn;
				}
				else
				{
					throw new ArgumentException(names[i] + " of " + path + " is not a component or collection property.");
				}
				m_joins.Add(" LEFT JOIN " + ComponentMeta.For(cls).Table + " " + alias + " ON " + on);
				m_aliases[path] = alias;
				m_aliasClass[alias] = cls;
			}
			return alias;
		}

		/// <summary>
		/// The column (alias.column) an object path ends in; a column named by its table's older
		/// name ("PROJAPPL.APPROJKEY", OldTableNames) is the one its component's path names.
		/// </summary>
		public string ColumnFor(string ns, string path)
		{
			string[] names = OldTableNames.ToPath(path).Split('.');
			if (names.Length == 1) return Alias(ns, names, 1) + "." + ComponentMeta.For(m_aliasClass["t0"]).KeyColumn;
			string alias = Alias(ns, names, names.Length - 1);
			ComponentMeta meta = ComponentMeta.For(m_aliasClass[alias]);
			string last = names[names.Length - 1];
			if (meta.References.ContainsKey(last)) return alias + "." + ComponentMeta.ForeignKeyOf(last);
			return alias + "." + ComponentMeta.ColumnOf(last);
		}

		/// <summary>
		/// The type of the property an object path ends in.
		/// </summary>
		public Type PropertyTypeFor(string ns, string path)
		{
			string[] names = path.Split('.');
			if (names.Length == 1) return typeof(int);
			ComponentMeta meta = ComponentMeta.For(m_aliasClass[Alias(ns, names, names.Length - 1)]);
			System.Reflection.PropertyInfo p;
			if (meta.Columns.TryGetValue(names[names.Length - 1], out p)) return p.PropertyType;
			return meta.References.ContainsKey(names[names.Length - 1]) ? typeof(int) : typeof(string);
		}

		/// <summary>
		/// A select of the given object paths (each column named by its path) under the where
		/// terms; several where collections make a union of selects.
		/// </summary>
		public string BuildSelect(IList<string> paths, IList<IDOperative> wheres, bool distinct, UnionType union, List<object> parms)
		{
			// The where terms name their namespace: read first, they give the query its root when
			// nothing was added to it, and the columns' paths then start at that root.
			List<string> conditions = new List<string>();
			foreach (IDOperative w in wheres) conditions.Add(w == null ? "" : w.ToSql(this, parms));
			List<string> columns = new List<string>();
			foreach (string p in paths) columns.Add(ColumnFor(null, p) + " AS \"" + p + "\"");
			List<string> order = new List<string>();
			foreach (IDOperative o in m_orderBy) order.Add(o.ToSql(this, parms));
			string from = " FROM " + ComponentMeta.For(m_roots[m_rootName]).Table + " t0" + String.Join("", m_joins.ToArray());
			StringBuilder sql = new StringBuilder();
			foreach (string c in conditions)
			{
				if (sql.Length > 0) sql.Append(union == UnionType.UnionAll ? " UNION ALL " : " UNION ");
				sql.Append("SELECT ").Append(distinct ? "DISTINCT " : "").Append(String.Join(", ", columns.ToArray())).Append(from);
				if (c.Length > 0) sql.Append(" WHERE ").Append(c);
			}
			if (order.Count > 0 && conditions.Count == 1) sql.Append(" ORDER BY ").Append(String.Join(", ", order.ToArray()));
			else if (columns.Count > 0) sql.Append(" ORDER BY 1");
			return sql.ToString();
		}

		/// <summary>
		/// The rows of a component class's table that the where terms (paths rooted at the class)
		/// select.
		/// </summary>
		public static DataTable Select(Type componentClass, DBOperativeCollection where)
		{
			SqlBuilder b = new SqlBuilder();
			b.m_rootName = componentClass.Name;
			b.m_roots[componentClass.Name] = componentClass;
			b.m_aliases[componentClass.Name] = "t0";
			b.m_aliasClass["t0"] = componentClass;
			List<object> parms = new List<object>();
			string cond = where == null ? "" : where.ToSql(b, parms);
			ComponentMeta meta = ComponentMeta.For(componentClass);
			string sql = "SELECT DISTINCT t0.* FROM " + meta.Table + " t0" + String.Join("", b.m_joins.ToArray())
				+ (cond.Length > 0 ? " WHERE " + cond : "") + " ORDER BY t0." + meta.KeyColumn;
			return Welririx.Core.Database.Query(sql, parms);
		}
	}
}
