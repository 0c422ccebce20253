using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// Money an applicant deposited on an application (a security deposit, a plan review
	/// deposit): what was deposited, and what is left of it after charges and refunds.
	/// </summary>
	public interface IDeposit : IComponent
	{
		int DepositKey { get; set; }
		IApplication Application { get; }
		string DepositType { get; set; }
		decimal Amount { get; set; }
		decimal Balance { get; set; }
		DateTime DepositDateTime { get; set; }
		string Comments { get; set; }
	}

	/// <summary>The deposits of an application.</summary>
	public interface IDepositCollection : IComponentCollection
	{
	}

	public class Deposit : BusinessComponent, IDeposit
	{
		#region Properties
		public int DepositKey { get { return Get<int>(); } set { Set(value); } }
		public IApplication Application { get { return Ref<IApplication>(); } }
		public string DepositType { get { return Get<string>(); } set { Set(value); } }
		/// <summary>The amount deposited.</summary>
		public decimal Amount { get { return Get<decimal>(); } set { Set(value); } }
		/// <summary>What is left of the deposit.</summary>
		public decimal Balance { get { return Get<decimal>(); } set { Set(value); } }
		public DateTime DepositDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		public string Comments { get { return Get<string>(); } set { Set(value); } }
		#endregion
	}

	public class DepositCollection : ComponentCollection<Deposit>, IDepositCollection
	{
	}

	/// <summary>
	/// A money movement on the fees of an application: a fee charged or adjusted, a payment
	/// received, reversed or refunded. Charges are positive, money received negative.
	/// </summary>
	public interface IFeeTransaction : IComponent
	{
		int FeeTransactionKey { get; set; }
		IApplication Application { get; }
		string TransactionType { get; set; }
		string Description { get; set; }
		decimal Amount { get; set; }
		DateTime TransactionDateTime { get; set; }
	}

	/// <summary>The fee transactions of an application.</summary>
	public interface IFeeTransactionCollection : IComponentCollection
	{
	}

	public class FeeTransaction : BusinessComponent, IFeeTransaction
	{
		#region Properties
		public int FeeTransactionKey { get { return Get<int>(); } set { Set(value); } }
		public IApplication Application { get { return Ref<IApplication>(); } }
		public string TransactionType { get { return Get<string>(); } set { Set(value); } }
		public string Description { get { return Get<string>(); } set { Set(value); } }
		public decimal Amount { get { return Get<decimal>(); } set { Set(value); } }
		public DateTime TransactionDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		#endregion
	}

	public class FeeTransactionCollection : ComponentCollection<FeeTransaction>, IFeeTransactionCollection
	{
	}
}
