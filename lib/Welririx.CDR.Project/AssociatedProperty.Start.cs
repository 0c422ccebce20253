using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The associated sites of an application as the start of a new one changes them: sites not
	/// saved yet get keys of their own (NextAvailableKey).
	/// </summary>
	public partial interface IAssociatedPropertyCollection : Welririx.Core.Data.Paging.IPager
	{
		int NextAvailableKey { get; }
		Result Add(IAssociatedProperty item);
		Result Remove(IAssociatedProperty item);
	}

	public partial class AssociatedPropertyCollection
	{
		public Result Add(IAssociatedProperty item)
		{
			base.Add(item);
			return Result.Success;
		}

		public Result Remove(IAssociatedProperty item)
		{
			int n = m_items.Count;
			base.Remove(item);
			return m_items.Count < n ? Result.Success : Result.NoDataFound;
		}
	}
}
