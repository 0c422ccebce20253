using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR.Project
{
	/// <summary>
	/// The change of the sites of a saved application (jobs 14 and 15): the save of the
	/// application with its associated sites (in a transaction the caller begins by name).
	/// </summary>
	public partial interface IProjectApplication
	{
		Result UpdateApplication();
	}

	/// <summary>
	/// The associated sites of an application changed in one transaction, begun, committed and
	/// rolled back by name, as a component's.
	/// </summary>
	public partial interface IAssociatedPropertyCollection
	{
		Result BeginTransaction(string name);
		Result CommitTransaction(string name);
		Result RollBackTransaction(string name);
	}

	public partial class ProjectApplication
	{
		#region Business methods
		/// <summary>
		/// Saves the changes of the application's own row (its sites among them) and, with
		/// ProcessCollectionsRecursively, of the collections it has loaded (its associated sites):
		/// an item loaded from its row as the changes of that row, a new item as a new row of the
		/// application. The caller holds the transaction; a failed part fails the whole.
		/// </summary>
		public Result UpdateApplication()
		{
			if (ProjectApplicationKey <= Database.m_iDEFAULT_KEY) return new Result(this, 2010, ResultSeverity.Error, "The application has no key.");
			Result result = Update();
			if (result.IsSuccess && ProcessCollectionsRecursively) result += SaveCollections();
			return result;
		}
		#endregion
	}
}
