using System;
using System.Collections.Generic;
using System.Reflection;
using Welririx.Core;

namespace Welririx.Core.Business
{
	/// <summary>
	/// The save of the collections of a component together with it (ProcessCollectionsRecursively).
	/// </summary>
	public abstract partial class BusinessComponent
	{
		/// <summary>
		/// Saves the items of the collections of this component that have been loaded: an item
		/// loaded from its row as the changes of that row, a new item as a new row that points at
		/// this component. Items of components this program does not save (IReadOnlyComponent) are
		/// left as they are. Stops at the first item that fails.
		/// </summary>
		protected Result SaveCollections()
		{
			Result result = Result.Success;
			foreach (KeyValuePair<string, IComponentCollection> c in m_children)
			{
				string parentReference = ParentReferenceOf(c.Key);
				foreach (IComponent item in c.Value)
				{
					BusinessComponent comp = item as BusinessComponent;
					if (comp == null || comp is IReadOnlyComponent) continue;
					if (parentReference != null) comp.SetRef(this, parentReference);
					result += comp.BeforeSave();
					if (result.IsSuccess) result += comp.SaveRow();
					if (result.HasFailed) return result;
				}
			}
			return result;
		}

		/// <summary>
		/// Makes the component ready to be saved (codes given without a key take their rows'
		/// keys); a failure stops the save. The base class has nothing to do.
		/// </summary>
		protected virtual Result BeforeSave()
		{
			return Result.Success;
		}

		/// <summary>
		/// The component property of the items of a collection property that refers to this
		/// component's class; null when they have none.
		/// </summary>
		private string ParentReferenceOf(string collection)
		{
			string parentColumn;
			Type item = Meta.CollectionItemClass(collection, out parentColumn);
			foreach (KeyValuePair<string, PropertyInfo> r in ComponentMeta.For(item).References)
			{
				if (ComponentMeta.ForeignKeyOf(r.Key) == parentColumn) return r.Key;
			}
			return null;
		}
	}
}
