using System;

namespace Welririx.Core
{
	public partial class ComponentList
	{
		/// <summary>
		/// Adds a component under an ID, the ID named first ("Condition", condition); replaces
		/// what the ID held.
		/// </summary>
		public Result Add(string id, object component)
		{
			return Add(component, id);
		}
	}
}
