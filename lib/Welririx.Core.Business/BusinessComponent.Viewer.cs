using System;
using System.Collections.Generic;
using System.Reflection;
using Welririx.Core;
using Welririx.Core.Data;

namespace Welririx.Core.Business
{
	/// <summary>
	/// What viewers do with a component besides loading and saving it: its key as an object
	/// (PrimaryKey), a copy of another's values, a load by its identifying values (LoadByID), a
	/// transaction of its own, and the delete of a row by key.
	/// </summary>
	public abstract partial class BusinessComponent
	{
		/// <summary>
		/// The key of the component as an object; a component loaded by another value (a set-up by
		/// its product family) takes that value here.
		/// </summary>
		public virtual object PrimaryKey
		{
			get { return Key; }
			set { Key = Converter.CastToInt(value); }
		}

		/// <summary>
		/// Whether saving or deleting the component also goes through its collections.
		/// </summary>
		public bool ProcessCollectionsRecursively { get; set; }

		/// <summary>
		/// Takes the values of another component of the same class, and copies of its own of the
		/// components referred to; collections are not copied, but from a copy of the same row
		/// (the same key) it takes copies of those the copy has loaded. A component copied from
		/// itself stays as it is.
		/// </summary>
		public virtual Result CopyFrom(IComponent other)
		{
			BusinessComponent from = other as BusinessComponent;
			if (from == null || !GetType().IsInstanceOfType(from) && !from.GetType().IsInstanceOfType(this)) return Result.NoDataFound;
			if (from == this) return Result.Success;
			bool sameRow = Key > 1 && Key == from.Key;
			object user = CurrentUser;
			Clear();
			CurrentUser = user;
			foreach (KeyValuePair<string, object> v in from.m_values) m_values[v.Key] = v.Value;
			m_row = from.m_row;
			foreach (KeyValuePair<string, IComponent> r in from.m_refs)
			{
				IComponent copy = r.Value;
				if (copy is BusinessComponent)
				{
					copy = (IComponent)ServerApplication.NewComponent(r.Value.GetType(), user);
					copy.CopyFrom(r.Value);
				}
				m_refs[r.Key] = copy;
			}
			m_loaded = from.m_loaded;
			if (sameRow) CopyCollectionsFrom(from);
			return Result.Success;
		}

		/// <summary>
		/// Takes copies of the collections another component has loaded, with copies of their items.
		/// </summary>
		public void CopyCollectionsFrom(IComponent other)
		{
			BusinessComponent from = other as BusinessComponent;
			if (from == null || from == this) return;
			foreach (KeyValuePair<string, IComponentCollection> c in from.m_children)
			{
				IComponentCollection copies = (IComponentCollection)ServerApplication.NewComponent(c.Value.GetType(), CurrentUser);
				foreach (IComponent item in c.Value)
				{
					IComponent copy = (IComponent)ServerApplication.NewComponent(item.GetType(), CurrentUser);
					copy.Key = item.Key;
					copy.CopyFrom(item);
					copies.Add(copy);
				}
				m_children[c.Key] = copies;
			}
		}

		/// <summary>
		/// Loads the row whose columns equal the values that have been set (its identifying
		/// values, such as an application number): of a loaded component, those set since it
		/// loaded, so a code typed over a loaded one finds the row of the new code. A lookup that
		/// finds no row leaves the component as loaded as it was: a code typed next is looked up.
		/// </summary>
		public virtual Result LoadByID()
		{
			bool loaded = m_loaded;
			Result result = LoadByValues(true);
			if (result.IsNoDataFound) m_loaded = loaded;
			return result;
		}

		#region Transactions
		public Result BeginTransaction() { return Database.BeginTransaction(); }
		public Result CommitTransaction() { return Database.CommitTransaction(); }
		public Result RollBackTransaction() { return Database.RollBackTransaction(); }
		#endregion

		/// <summary>
		/// Deletes the row of that key of a component class's table.
		/// </summary>
		public static Result DeleteByKey(Type componentClass, int key)
		{
			if (key <= 1) return Result.NoDataFound;
			try
			{
				ComponentMeta meta = ComponentMeta.For(ServerApplication.ResolveClass(componentClass));
				int n = Database.Execute("DELETE FROM " + meta.Table + " WHERE " + meta.KeyColumn + " = @p0", new object[] { key });
				return n == 0 ? Result.NoDataFound : Result.Success;
			}
			catch (System.Exception ex)
			{
				return new Result(componentClass, 6012, ResultSeverity.Error, ex.Message, ex);
			}
		}
	}
}
