using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// Where a payment stands. The value is kept in feepayment.paymentstatus as an integer, so the
	/// numbers must not change.
	/// </summary>
	public enum PaymentStatus
	{
		Awaiting = 0,
		Paid = 1,
		Void = 2,
		Reversed = 3
	}

	/// <summary>
	/// A payment on the fees of an application.
	/// </summary>
	public partial interface IFeePayment : IComponent
	{
		int PaymentKey { get; set; }
		IApplication Application { get; }
		PaymentStatus PaymentStatus { get; set; }
		string PaymentMethod { get; set; }
		decimal Amount { get; set; }
		DateTime PaymentDateTime { get; set; }
		string Comments { get; set; }
		Result UpdateFeePayment();
	}

	/// <summary>
	/// The payments of an application.
	/// </summary>
	public partial interface IFeePaymentCollection : IComponentCollection
	{
	}

	[Table("feepayment", Key = "PaymentKey")]
	public partial class FeePayment : BusinessComponent, IFeePayment
	{
		#region Properties
		public int PaymentKey { get { return Get<int>(); } set { Set(value); } }
		public IApplication Application { get { return Ref<IApplication>(); } }
		public PaymentStatus PaymentStatus { get { return Get<PaymentStatus>(); } set { Set(value); } }
		public string PaymentMethod { get { return Get<string>(); } set { Set(value); } }
		public decimal Amount { get { return Get<decimal>(); } set { Set(value); } }
		public DateTime PaymentDateTime { get { return Get<DateTime>(); } set { Set(value); } }
		public string Comments { get { return Get<string>(); } set { Set(value); } }
		#endregion

		public Result UpdateFeePayment()
		{
			return Update();
		}
	}

	public partial class FeePaymentCollection : ComponentCollection<FeePayment>, IFeePaymentCollection
	{
	}
}
