using System;

namespace Welririx.Core
{
	public partial class ComponentList
	{
		/// <summary>The component under an ID as the type asked for; null when it is not one.</summary>
		public T GetById<T>(string id) where T : class
		{
			return GetByID(id) as T;
		}
	}
}
