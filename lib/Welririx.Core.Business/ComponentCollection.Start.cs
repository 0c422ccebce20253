using System;
using System.Collections;
using Welririx.Core;
using Welririx.Core.Data.Paging;

namespace Welririx.Core.Business
{
	/// <summary>
	/// A collection as the start of a new application uses it: as an ICollection, a copy of
	/// another's items, the next key for an item not saved yet, and paging.
	/// </summary>
	public abstract partial class ComponentCollection : ICollection, IPager
	{
		private bool m_autoPage;

		#region ICollection
		public void CopyTo(Array array, int index)
		{
			((ICollection)m_items).CopyTo(array, index);
		}
		public bool IsSynchronized { get { return false; } }
		public object SyncRoot { get { return m_items; } }
		#endregion

		#region Paging
		/// <summary>
		/// Whether the rows are loaded a page at a time. The program loads every row of a
		/// collection at once, so a collection never pages; the setting is kept for its users.
		/// </summary>
		public bool AutoPage
		{
			get { return m_autoPage; }
			set { m_autoPage = value; }
		}

		public void DisableAutoPage()
		{
			m_autoPage = false;
		}
		#endregion

		/// <summary>
		/// Takes the items of another collection (the same items, not copies).
		/// </summary>
		public Result CopyFrom(IComponentCollection other)
		{
			if (other == null) return Result.NoDataFound;
			m_items.Clear();
			foreach (IComponent item in other) m_items.Add(item);
			return Result.Success;
		}

		/// <summary>
		/// A key for an item not saved yet: one more than the highest key of the items and of the
		/// rows of the items' table, and at least 2 (keys of 1 or less mean no record). It is the
		/// key of no saved row, so a change that deletes the saved rows missing from the items
		/// (a change of sites) does not take a new item for one of them.
		/// </summary>
		public int NextAvailableKey
		{
			get
			{
				int max = 1;
				foreach (IComponent item in m_items)
				{
					if (item.Key > max) max = item.Key;
				}
				try
				{
					ComponentMeta meta = ComponentMeta.For(ItemClass);
					int saved = Converter.CastToInt(Database.Scalar("SELECT max(" + meta.KeyColumn + ") FROM " + meta.Table));
					if (saved > max) max = saved;
				}
				catch (System.Exception)
				{
					// A class with no table of its own has no saved rows.
				}
				return max + 1;
			}
		}
	}
}
