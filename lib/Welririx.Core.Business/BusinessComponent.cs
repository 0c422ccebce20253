using System;
using System.Collections.Generic;
using System.Data;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
	/// <summary>
	/// A business component: a row of its table (see ComponentMeta). Properties are written as
	/// get { return Get&lt;T&gt;(); } set { Set(value); }; a component property is Ref&lt;T&gt;(),
	/// created on first use and loaded from its foreign key; a collection is Children&lt;T&gt;(),
	/// loaded with the rows that point at this one.
	/// </summary>
	public interface IComponent
	{
		object CurrentUser { get; set; }
		bool IsLoaded { get; }
		int Key { get; set; }
		Result Load();
		Result LoadByKey();
		Result Load(DBOperativeCollection where);
		Result Clear();
		object PrimaryKey { get; set; }
		bool ProcessCollectionsRecursively { get; set; }
		Result CopyFrom(IComponent other);
		Result LoadByID();
	}

	public abstract partial class BusinessComponent : IComponent
	{
		#region Members
		private readonly Dictionary<string, object> m_values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, IComponent> m_refs = new Dictionary<string, IComponent>(StringComparer.OrdinalIgnoreCase);
		private readonly Dictionary<string, IComponentCollection> m_children = new Dictionary<string, IComponentCollection>(StringComparer.OrdinalIgnoreCase);
		// The values of the row last loaded (null before any): what differs from them was set since.
		private Dictionary<string, object> m_row;
		private bool m_loaded;
		#endregion

		public object CurrentUser { get; set; }
		public bool IsLoaded { get { return m_loaded; } }
		protected ComponentMeta Meta { get { return ComponentMeta.For(GetType()); } }

		public int Key
		{
			get { return Converter.CastToInt(Value(Meta.KeyProperty)); }
			set { m_values[Meta.KeyProperty] = value; }
		}

		#region Property storage
		protected T Get<T>([CallerMemberName] string name = null)
		{
			object v;
			if (m_values.TryGetValue(name, out v) && v != null) return (T)Converter.ChangeType(v, typeof(T));
			// Text not entered is empty (NullDefault.StringDefault), as the screens compare it.
			if (typeof(T) == typeof(string)) return (T)(object)"";
			return (T)Converter.ChangeType(null, typeof(T));
		}

		protected void Set(object value, [CallerMemberName] string name = null)
		{
			m_values[name] = value;
		}

		private object Value(string name)
		{
			object v;
			return m_values.TryGetValue(name, out v) ? v : null;
		}

		/// <summary>
		/// The component a reference property holds; created on first use (and after it was set to
		/// none), and loaded when this component holds its key.
		/// </summary>
		protected T Ref<T>([CallerMemberName] string name = null) where T : class
		{
			IComponent comp;
			if (!m_refs.TryGetValue(name, out comp) || comp == null)
			{
				comp = (IComponent)ServerApplication.NewComponent(typeof(T), CurrentUser);
				int fk = Converter.CastToInt(Value(ComponentMeta.ForeignKeyOf(name)));
				if (fk > 1)
				{
					comp.Key = fk;
					comp.LoadByKey();
				}
				m_refs[name] = comp;
			}
			return (T)comp;
		}

		/// <summary>
		/// Replaces the component a reference property holds.
		/// </summary>
		protected void SetRef(IComponent value, [CallerMemberName] string name = null)
		{
			m_refs[name] = value;
			m_values[ComponentMeta.ForeignKeyOf(name)] = value == null ? 0 : value.Key;
		}

		/// <summary>
		/// The rows of a child table that point at this component, loaded on first use.
		/// </summary>
		protected T Children<T>([CallerMemberName] string name = null) where T : class
		{
			IComponentCollection coll;
			if (!m_children.TryGetValue(name, out coll))
			{
				string parentColumn;
				Meta.CollectionItemClass(name, out parentColumn);
				coll = (IComponentCollection)ServerApplication.NewComponent(typeof(T), CurrentUser);
				if (Key > 1)
				{
					coll.LoadWhere(parentColumn + " = @p0", Key);
				}
				m_children[name] = coll;
			}
			return (T)coll;
		}

		/// <summary>
		/// The foreign key a reference property holds, without loading the component.
		/// </summary>
		protected int ForeignKey(string referenceName)
		{
			IComponent comp;
			if (m_refs.TryGetValue(referenceName, out comp)) return comp == null ? 0 : comp.Key;
			return Converter.CastToInt(Value(ComponentMeta.ForeignKeyOf(referenceName)));
		}
		#endregion

		#region Load
		public virtual Result Clear()
		{
			m_values.Clear();
			m_refs.Clear();
			m_children.Clear();
			m_row = null;
			m_loaded = false;
			return Result.Success;
		}

		/// <summary>
		/// Fills the component from a row of its table.
		/// </summary>
		public void Populate(DataRow row)
		{
			object user = CurrentUser;
			Clear();
			CurrentUser = user;
			ComponentMeta meta = Meta;
			foreach (DataColumn col in row.Table.Columns)
			{
				object v = row[col];
				if (v is DBNull) v = null;
				PropertyInfo p;
				if (meta.Columns.TryGetValue(col.ColumnName, out p)) m_values[p.Name] = v;
				else m_values[col.ColumnName] = v;
			}
			m_row = new Dictionary<string, object>(m_values, StringComparer.OrdinalIgnoreCase);
			m_loaded = true;
		}

		public virtual Result LoadByKey()
		{
			int key = Key;
			if (key <= 1) return Result.NoDataFound;
			return LoadWhere(Meta.KeyColumn + " = @p0", key);
		}

		/// <summary>
		/// Loads the row of the key when one is set; else the row whose columns equal the
		/// properties that have been set and whose foreign keys are those of the components it
		/// refers to.
		/// </summary>
		public virtual Result Load()
		{
			if (Key > 1) return LoadByKey();
			return LoadByValues(false);
		}

		/// <summary>
		/// Loads the row whose columns equal the properties held and whose foreign keys are those
		/// of the components referred to; with changedOnly, only those set since the row last
		/// loaded (all, before any), the key left out, and with none of them the row Load finds.
		/// </summary>
		private Result LoadByValues(bool changedOnly)
		{
			StringBuilder where = new StringBuilder();
			List<object> parms = new List<object>();
			foreach (KeyValuePair<string, PropertyInfo> c in Meta.Columns)
			{
				object v = Value(c.Key);
				if (v == null || (v is int && (int)v == 0) || (v is string && ((string)v).Length == 0)) continue;
				if (changedOnly && (String.Equals(c.Key, Meta.KeyProperty, StringComparison.OrdinalIgnoreCase) || !Changed(c.Key))) continue;
				if (where.Length > 0) where.Append(" AND ");
				where.Append(ComponentMeta.ColumnOf(c.Key)).Append(" = @p").Append(parms.Count);
				parms.Add(Converter.ChangeType(v, c.Value.PropertyType));
			}
			foreach (string r in Meta.References.Keys)
			{
				if (ForeignKey(r) <= 1) continue;
				if (changedOnly && m_row != null && Converter.CastToInt(RowValue(ComponentMeta.ForeignKeyOf(r))) == ForeignKey(r)) continue;
				if (where.Length > 0) where.Append(" AND ");
				where.Append(ComponentMeta.ForeignKeyOf(r)).Append(" = @p").Append(parms.Count);
				parms.Add(ForeignKey(r));
			}
			if (where.Length == 0) return changedOnly ? Load() : Result.NoDataFound;
			return LoadWhere(where.ToString(), parms.ToArray());
		}

		/// <summary>Whether the property was set to another value than the row last loaded has.</summary>
		protected bool Changed(string property)
		{
			if (m_row == null) return true;
			object v = Value(property), old = RowValue(property);
			return v == null ? old != null : old == null || !Equals(v, Converter.ChangeType(old, v.GetType()));
		}

		private object RowValue(string name)
		{
			object v;
			return m_row != null && m_row.TryGetValue(name, out v) ? v : null;
		}

		public virtual Result Load(DBOperativeCollection where)
		{
			try
			{
				DataTable table = SqlBuilder.Select(GetType(), where);
				if (table.Rows.Count == 0) return Result.NoDataFound;
				Populate(table.Rows[0]);
				return Result.Success;
			}
			catch (System.Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		protected Result LoadWhere(string where, params object[] parms)
		{
			try
			{
				DataTable table = Database.Query("SELECT * FROM " + Meta.Table + " WHERE " + where, parms);
				if (table.Rows.Count == 0)
				{
					m_loaded = false;
					return Result.NoDataFound;
				}
				Populate(table.Rows[0]);
				return Result.Success;
			}
			catch (System.Exception ex)
			{
				return Result.FromException(ex);
			}
		}
		#endregion

		#region Save
		/// <summary>
		/// The column values this component holds: its scalar properties that have a value (loaded
		/// from its row or set) and the keys of the components it refers to (loaded or set). What
		/// it does not hold is left to the table: a new row takes the column's default, a saved row
		/// keeps its value; but a new row stores a yes/no not set as the no it reads. DateTime.MinValue
		/// is no date: the column is NULL.
		/// </summary>
		private Dictionary<string, object> ColumnValues(bool newRow)
		{
			ComponentMeta meta = Meta;
			Dictionary<string, object> cols = new Dictionary<string, object>();
			foreach (KeyValuePair<string, PropertyInfo> c in meta.Columns)
			{
				if (String.Equals(c.Key, meta.KeyProperty, StringComparison.OrdinalIgnoreCase)) continue;
				bool held = m_values.ContainsKey(c.Key);
				if (!held && !(newRow && c.Value.PropertyType == typeof(bool))) continue;
				object v = held ? Value(c.Key) : false;
				if (v is DateTime && (DateTime)v == DateTime.MinValue) v = null;
				cols[ComponentMeta.ColumnOf(c.Key)] = v == null ? null : Converter.ChangeType(v, c.Value.PropertyType);
			}
			foreach (string r in meta.References.Keys)
			{
				if (!m_refs.ContainsKey(r) && !m_values.ContainsKey(ComponentMeta.ForeignKeyOf(r))) continue;
				int fk = ForeignKey(r);
				cols[ComponentMeta.ForeignKeyOf(r)] = fk > 1 ? (object)fk : null;
			}
			return cols;
		}

		/// <summary>
		/// Inserts this component as a new row; its key is the one the table gives.
		/// </summary>
		protected virtual Result Add()
		{
			try
			{
				Dictionary<string, object> cols = ColumnValues(true);
				List<object> parms = new List<object>();
				StringBuilder names = new StringBuilder(), values = new StringBuilder();
				foreach (KeyValuePair<string, object> c in cols)
				{
					if (names.Length > 0) { names.Append(", "); values.Append(", "); }
					names.Append(c.Key);
					values.Append("@p").Append(parms.Count);
					parms.Add(c.Value);
				}
				string sql = "INSERT INTO " + Meta.Table + (names.Length > 0 ? " (" + names + ") VALUES (" + values + ")" : " DEFAULT VALUES") + " RETURNING " + Meta.KeyColumn;
				int key = Key;
				bool loaded = m_loaded;
				Key = Convert.ToInt32(Database.Scalar(sql, parms.ToArray()));
				m_loaded = true;
				// A rolled-back insert leaves no row: the component is new again, with its key.
				Database.OnRollBack(delegate { Key = key; m_loaded = loaded; });
				return Result.Success;
			}
			catch (System.Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		protected virtual Result Update()
		{
			if (Key <= 1) return new Result(this, 2010, ResultSeverity.Error, "The record has no key.");
			try
			{
				Dictionary<string, object> cols = ColumnValues(false);
				List<object> parms = new List<object>();
				StringBuilder set = new StringBuilder();
				foreach (KeyValuePair<string, object> c in cols)
				{
					if (set.Length > 0) set.Append(", ");
					set.Append(c.Key).Append(" = @p").Append(parms.Count);
					parms.Add(c.Value);
				}
				parms.Add(Key);
				if (set.Length == 0) return Result.Success;
				int n = Database.Execute("UPDATE " + Meta.Table + " SET " + set + " WHERE " + Meta.KeyColumn + " = @p" + (parms.Count - 1), parms);
				return n == 0 ? new Result(this, 2003, ResultSeverity.Error, "The record was not found.") : Result.Success;
			}
			catch (System.Exception ex)
			{
				return Result.FromException(ex);
			}
		}

		protected virtual Result Delete()
		{
			if (Key <= 1) return Result.NoDataFound;
			try
			{
				int n = Database.Execute("DELETE FROM " + Meta.Table + " WHERE " + Meta.KeyColumn + " = @p0", new object[] { Key });
				return n == 0 ? Result.NoDataFound : Result.Success;
			}
			catch (System.Exception ex)
			{
				return new Result(this, 6012, ResultSeverity.Error, ex.Message, ex);
			}
		}
		#endregion
	}
}
