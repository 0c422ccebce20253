using System;
using Welririx.Core;

namespace Welririx.Core.Business
{
	/// <summary>
	/// Named transactions: the first name begun opens the transaction, a name begun inside it
	/// joins it, and only the first name commits it; a rollback of any name rolls it back.
	/// </summary>
	public abstract partial class BusinessComponent
	{
		[ThreadStatic] private static string t_transactionName;

		public Result BeginTransaction(string name)
		{
			if (Database.InTransaction) return Result.Success;
			Result result = Database.BeginTransaction();
			if (result.IsSuccess) t_transactionName = name;
			return result;
		}

		public Result CommitTransaction(string name)
		{
			if (!Database.InTransaction || t_transactionName != name) return Result.Success;
			t_transactionName = null;
			return Database.CommitTransaction();
		}

		public Result RollBackTransaction(string name)
		{
			t_transactionName = null;
			return Database.InTransaction ? Database.RollBackTransaction() : Result.Success;
		}

		/// <summary>Saves the component: a new row, or the changes of the row of its key.</summary>
		internal Result SaveRow()
		{
			return IsLoaded && Key > 1 ? Update() : Add();
		}
	}
}
