using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Text;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
	/// <summary>
	/// A collection of components of one class, loaded from its table.
	/// </summary>
	public interface IComponentCollection : IEnumerable
	{
		object CurrentUser { get; set; }
		int Count { get; }
		Result Load();
		Result Load(DBOperativeCollection where);
		Result LoadWhere(string where, params object[] parms);
		Result Clear();
		Result LoadByKey();
		Result LoadByID();
		bool AutoLoad { get; set; }
		void Add(IComponent item);
		Result FindByKey<T>(object key, ref T item);
		Result FindByKey(int key, ref IComponent item);
		Result RemoveByKey(int key);
	}

	public abstract partial class ComponentCollection : IComponentCollection
	{
		protected readonly List<IComponent> m_items = new List<IComponent>();
		private readonly Dictionary<string, object> m_filters = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

		public object CurrentUser { get; set; }
		public int Count { get { return m_items.Count; } }
		public abstract Type ItemClass { get; }

		/// <summary>
		/// The item class of a collection class (the T of ComponentCollection&lt;T&gt;).
		/// </summary>
		public static Type ItemClassOf(Type collectionClass)
		{
			for (Type t = collectionClass; t != null; t = t.BaseType)
			{
				if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(ComponentCollection<>))
					return t.GetGenericArguments()[0];
			}
			throw new ArgumentException(collectionClass + " is not a component collection.");
		}

		public IEnumerator GetEnumerator() { return m_items.GetEnumerator(); }
		public virtual Result Clear() { m_items.Clear(); m_filters.Clear(); return Result.Success; }
		public void Add(IComponent item) { m_items.Add(item); }
		public void Remove(IComponent item) { m_items.Remove(item); }

		#region Filters
		/// <summary>
		/// A filter property of the collection: the items' column of that name, or the foreign key
		/// of the items' component property of that name, must equal the value when it is set.
		/// </summary>
		protected T Filter<T>([System.Runtime.CompilerServices.CallerMemberName] string name = null)
		{
			object v;
			return (T)Converter.ChangeType(m_filters.TryGetValue(name, out v) ? v : null, typeof(T));
		}

		protected void SetFilter(object value, [System.Runtime.CompilerServices.CallerMemberName] string name = null)
		{
			m_filters[name] = value;
		}
		#endregion

		public virtual Result Load()
		{
			if (m_lastWhere != null && !HasFilters) return LoadWhere(m_lastWhere, m_lastParms);
			ComponentMeta meta = ComponentMeta.For(ItemClass);
			StringBuilder where = new StringBuilder("1 = 1");
			List<object> parms = new List<object>();
			foreach (KeyValuePair<string, object> f in m_filters)
			{
				if (f.Value == null || (f.Value is int && (int)f.Value == 0) || "".Equals(f.Value)) continue;
				string column = meta.References.ContainsKey(f.Key) ? ComponentMeta.ForeignKeyOf(f.Key) : ComponentMeta.ColumnOf(f.Key);
				where.Append(" AND ").Append(column).Append(" = @p").Append(parms.Count);
				parms.Add(f.Value);
			}
			return LoadWhere(where.ToString(), parms.ToArray());
		}

		public virtual Result Load(DBOperativeCollection where)
		{
			try
			{
				return Fill(SqlBuilder.Select(ItemClass, where));
			}
			catch (System.Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		public virtual Result LoadWhere(string where, params object[] parms)
		{
			try
			{
				ComponentMeta meta = ComponentMeta.For(ItemClass);
				m_lastWhere = where;
				m_lastParms = parms;
				return Fill(Database.Query("SELECT * FROM " + meta.Table + " WHERE " + where + " ORDER BY " + meta.KeyColumn, parms));
			}
			catch (System.Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		#region Transactions
		/// <summary>Opens the named transaction of the items (or joins the one open).</summary>
		public Result BeginTransaction(string name)
		{
			return Item().BeginTransaction(name);
		}

		/// <summary>Commits the transaction when it was begun under that name.</summary>
		public Result CommitTransaction(string name)
		{
			return Item().CommitTransaction(name);
		}

		/// <summary>Rolls back the transaction open.</summary>
		public Result RollBackTransaction(string name)
		{
			return Item().RollBackTransaction(name);
		}

		/// <summary>A new item of the collection: its named transactions are the collection's.</summary>
		private BusinessComponent Item()
		{
			return (BusinessComponent)ServerApplication.NewComponent(ItemClass, CurrentUser);
		}
		#endregion

		private Result Fill(DataTable table)
		{
			m_items.Clear();
			foreach (DataRow row in table.Rows)
			{
				BusinessComponent item = (BusinessComponent)ServerApplication.NewComponent(ItemClass, CurrentUser);
				item.Populate(row);
				m_items.Add(item);
			}
			return m_items.Count == 0 ? Result.NoDataFound : Result.Success;
		}
	}

	/// <summary>
	/// A collection whose items are of class T.
	/// </summary>
	public abstract class ComponentCollection<T> : ComponentCollection where T : IComponent
	{
		public override Type ItemClass { get { return typeof(T); } }
		public IComponent this[int index] { get { return m_items[index]; } }
	}
}
