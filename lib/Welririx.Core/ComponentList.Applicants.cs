using System;

namespace Welririx.Core
{
	/// <summary>
	/// An ID kept for a component to come, and a component taken out under its ID.
	/// </summary>
	public partial class ComponentList
	{
		/// <summary>Keeps the ID with no component yet (replacing what it held).</summary>
		public Result Add(string id)
		{
			return Add((object)null, id);
		}

		/// <summary>Takes the component out when the ID holds it.</summary>
		public Result Remove(object component, string id)
		{
			if (!ReferenceEquals(GetByID(id), component)) return Result.NoDataFound;
			return RemoveByID(id);
		}
	}
}
