using System;
using System.Data;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// The deposits and the fee transactions of an application, and its transactions as billing
	/// lists them (with the billing account they went to).
	/// </summary>
	public partial interface IApplication
	{
		IDepositCollection Deposits { get; }
		IFeeTransactionCollection FeeTransactions { get; }
		Result LoadFeeTransactionsBilling(ref DataTable table);
	}

	public partial class Application
	{
		#region Collections
		public IDepositCollection Deposits { get { return Children<IDepositCollection>(); } }
		public IFeeTransactionCollection FeeTransactions { get { return Children<IFeeTransactionCollection>(); } }
		#endregion

		/// <summary>
		/// The application's fee transactions, oldest first, as the billing page's grid shows them
		/// (a column a grid column ID), with the account the fees are billed to.
		/// </summary>
		public Result LoadFeeTransactionsBilling(ref DataTable table)
		{
			if (ApplicationKey <= 1) return Result.NoDataFound;
			try
			{
				table = Database.Query(
					"SELECT t.feetransactionkey AS \"gcTransactionKey\", t.transactiondatetime AS \"gcTransactionDate\"," +
					" t.transactiontype AS \"gcTransactionType\", t.description AS \"gcDescription\", t.amount AS \"gcAmount\"," +
					" CASE WHEN a.account > 1 THEN a.account END AS \"gcAccount\"" +
					" FROM feetransaction t JOIN application a ON a.applicationkey = t.applicationkey" +
					" WHERE t.applicationkey = @p0 ORDER BY t.transactiondatetime, t.feetransactionkey", ApplicationKey);
				return table.Rows.Count == 0 ? Result.NoDataFound : Result.Success;
			}
			catch (Exception ex)
			{
				return Result.FromException(ex);
			}
		}
	}
}
