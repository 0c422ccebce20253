using System;
using Welririx.Core;
using Welririx.Core.Business;
using Welririx.Core.Data;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// Application groups and bulk work (jobs 6, 9, 10, 22 and 25): the older names of the
	/// table (PROJAPPL) and key (APPROJKEY) the applications popup orders its results by.
	/// </summary>
	[OldTableName("PROJAPPL", Key = "APPROJKEY")]
	public partial class ProjectApplication
	{
	}

	/// <summary>
	/// A change made to each application of a collection in one transaction (the links of a
	/// group to its parent): begun, committed and rolled back by name, as a component's.
	/// </summary>
	public partial interface IProjectApplicationCollection
	{
		Result BeginTransaction(string name);
		Result CommitTransaction(string name);
		Result RollBackTransaction(string name);
	}

	public partial class ProjectApplicationCollection
	{
		#region Transactions
		/// <summary>Opens the transaction of that name (or joins the one open).</summary>
		public Result BeginTransaction(string name)
		{
			return Item().BeginTransaction(name);
		}

		/// <summary>Commits the transaction when it was begun under that name.</summary>
		public Result CommitTransaction(string name)
		{
			return Item().CommitTransaction(name);
		}

		/// <summary>Rolls back the transaction open.</summary>
		public Result RollBackTransaction(string name)
		{
			return Item().RollBackTransaction(name);
		}

		/// <summary>A new item of the collection: its named transactions are the collection's.</summary>
		private BusinessComponent Item()
		{
			return (BusinessComponent)ServerApplication.NewComponent(ItemClass, CurrentUser);
		}
		#endregion
	}
}
