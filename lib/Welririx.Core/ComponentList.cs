using System;
using System.Collections;
using System.Collections.Generic;

namespace Welririx.Core
{
	/// <summary>
	/// The components an applet works on, each under an ID.
	/// </summary>
	[Serializable]
	public partial class ComponentList : IEnumerable<object>
	{
		private readonly List<KeyValuePair<string, object>> m_items = new List<KeyValuePair<string, object>>();

		public object CurrentUser { get; set; }
		public int Count { get { return m_items.Count; } }

		/// <summary>
		/// Adds a component under an ID, replacing what the ID held.
		/// </summary>
		public Result Add(object component, string id)
		{
			RemoveByID(id);
			m_items.Add(new KeyValuePair<string, object>(id, component));
			return Result.Success;
		}

		/// <summary>
		/// Adds a new component of the class of that full name under an ID.
		/// </summary>
		public Result Add(string className, string id)
		{
			object comp = ServerApplication.NewComponent(className, null, CurrentUser);
			if (comp == null) return new Result(this, 1, ResultSeverity.Error, "No component " + className + ".");
			return Add(comp, id);
		}

		public object GetByID(string id)
		{
			foreach (KeyValuePair<string, object> kv in m_items)
			{
				if (kv.Key == id) return kv.Value;
			}
			return null;
		}

		public Result RemoveByID(string id)
		{
			int n = m_items.RemoveAll(kv => kv.Key == id);
			return n > 0 ? Result.Success : Result.NoDataFound;
		}

		public void Clear()
		{
			m_items.Clear();
		}

		/// <summary>
		/// The components with their IDs: Key is the ID, Value the component.
		/// </summary>
		public IDictionaryEnumerator GetEnumerator()
		{
			Hashtable byId = new Hashtable();
			foreach (KeyValuePair<string, object> kv in m_items) byId[kv.Key] = kv.Value;
			return byId.GetEnumerator();
		}

		IEnumerator<object> IEnumerable<object>.GetEnumerator()
		{
			foreach (KeyValuePair<string, object> kv in m_items) yield return kv.Value;
		}

		IEnumerator IEnumerable.GetEnumerator()
		{
			return GetEnumerator();
		}
	}
}
