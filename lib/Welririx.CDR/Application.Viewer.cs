using System;
using Welririx.Core;
using Welririx.Core.Business;

namespace Welririx.CDR
{
	/// <summary>
	/// The money side of an application: its fees, payments and bonds, what is still unpaid, and
	/// the billing account its fees go to.
	/// </summary>
	public partial interface IApplication
	{
		int Account { get; set; }
		IFeeCollection Fees { get; }
		IFeePaymentCollection FeePayments { get; }
		IBondApplicationCollection BondApplications { get; }
		decimal TotalPaidFees { get; }
		decimal TotalUnpaidFees { get; }
	}

	public partial class Application
	{
		#region Properties
		/// <summary>The number of the billing account the fees go to; 1 or less is none.</summary>
		public int Account { get { return Get<int>(); } set { Set(value); } }
		public IFeeCollection Fees { get { return Children<IFeeCollection>(); } }
		public IFeePaymentCollection FeePayments { get { return Children<IFeePaymentCollection>(); } }
		public IBondApplicationCollection BondApplications { get { return Children<IBondApplicationCollection>(); } }
		#endregion

		#region Balances
		/// <summary>The sum of the fees.</summary>
		[NotStored]
		public decimal TotalFees
		{
			get
			{
				decimal total = 0m;
				foreach (IFee fee in Fees) total += fee.Amount;
				return total;
			}
		}

		/// <summary>The sum of the payments that are paid.</summary>
		[NotStored]
		public decimal TotalPaidFees
		{
			get
			{
				decimal total = 0m;
				foreach (IFeePayment payment in FeePayments)
				{
					if (payment.PaymentStatus == PaymentStatus.Paid) total += payment.Amount;
				}
				return total;
			}
		}

		/// <summary>What is left to pay of the fees; never below nothing.</summary>
		[NotStored]
		public decimal TotalUnpaidFees
		{
			get { return Math.Max(0m, TotalFees - TotalPaidFees); }
		}
		#endregion
	}
}
