using System;
using System.Collections;
using System.Collections.Generic;
using Welririx.Core;

namespace Welririx.Core.Business
{
	/// <summary>
	/// A collection's items by key, and its loads again: LoadByKey repeats the last load (the rows
	/// of its owner), and so does Load with no filter set; LoadByID loads by its filters.
	/// </summary>
	public abstract partial class ComponentCollection
	{
		private string m_lastWhere;
		private object[] m_lastParms;

		/// <summary>Whether a filter has a value.</summary>
		private bool HasFilters
		{
			get
			{
				foreach (object v in m_filters.Values)
				{
					if (!(v == null || (v is int && (int)v == 0) || "".Equals(v))) return true;
				}
				return false;
			}
		}

		/// <summary>The items, in order.</summary>
		public ICollection Items { get { return m_items; } }

		/// <summary>Whether the collection loads itself when its owner is loaded.</summary>
		public bool AutoLoad { get; set; }

		/// <summary>Loads the rows of the last load again (the rows of its owner).</summary>
		public virtual Result LoadByKey()
		{
			if (m_lastWhere == null) return Result.NoDataFound;
			return LoadWhere(m_lastWhere, m_lastParms);
		}

		/// <summary>Loads the rows its filters select.</summary>
		public virtual Result LoadByID()
		{
			return Load();
		}

		/// <summary>The item of that key, as the type asked for.</summary>
		public Result FindByKey<T>(object key, ref T item)
		{
			int k = Converter.CastToInt(key);
			foreach (IComponent c in m_items)
			{
				if (c.Key == k && c is T)
				{
					item = (T)c;
					return Result.Success;
				}
			}
			return Result.NoDataFound;
		}

		public Result FindByKey(int key, ref IComponent item)
		{
			return FindByKey<IComponent>(key, ref item);
		}

		/// <summary>Takes the item of that key out of the collection.</summary>
		public Result RemoveByKey(int key)
		{
			int n = m_items.RemoveAll(c => c.Key == key);
			return n == 0 ? Result.NoDataFound : Result.Success;
		}
	}
}
