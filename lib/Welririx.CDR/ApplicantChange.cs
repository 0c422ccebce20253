using System;

namespace Welririx.CDR
{
	/// <summary>
	/// What a change of applicants does to an application: adds an applicant, updates one,
	/// deletes one, or makes one the primary applicant in place of the one that is.
	/// </summary>
	public enum CDRApplicantChangeAction
	{
		Add = 1,
		Update = 2,
		Delete = 3,
		UpdatePrimary = 4
	}

	/// <summary>
	/// The codes of the results of the checks of a change of applicants (CDRUtils.ValidateApplicants):
	/// each of the Requires... codes asks the user to confirm the change on a page of its own.
	/// </summary>
	public enum ChangeApplicantCodes : long
	{
		/// <summary>The embedded applets (the contact) did not accept what was entered, or a
		/// confirmation page is open: nothing is saved now.</summary>
		ValidateChildAppletFailed = 1274994,
		/// <summary>The applicant's contact changes on an applicant that is the primary one.</summary>
		RequiresChangeApplicantContactConfirmationAction = 2290981,
		/// <summary>The applicant is to be responsible for the account another applicant is
		/// responsible for.</summary>
		RequiresChangeRespAccountContactConfirmationAction = 2290982,
		/// <summary>The applicant is to be primary where another applicant is.</summary>
		RequiresConfirmationAccountHolderChange = 2290983,
		/// <summary>The new primary applicant is also to be responsible for the account (billing).</summary>
		RequiresPrimaryAndRespAccountHolderChange = 2290988
	}

	/// <summary>
	/// Whether the primary applicant of an application of a type is the applicant billing charges
	/// (the responsible account holder): Yes always, No never, Optional or Either as the user
	/// chooses. Kept in applicationtype.respaccountholder as an integer.
	/// </summary>
	public enum CDRRespAccountHolder
	{
		No = 0,
		Yes = 1,
		Optional = 2,
		Either = 3
	}

	/// <summary>
	/// What a change of the billing account of an application does with its fee transactions.
	/// </summary>
	public enum BillingAccountChangeTransferType
	{
		None = 0,
		MoveAllFeeTransactions = 1,
		Transfer = MoveAllFeeTransactions,
		NoFeeTransactions = 2,
		NoTransfer = NoFeeTransactions,
		MoveUnpaidFeeTransactions = 3,
		TransferUnpaidBal = MoveUnpaidFeeTransactions
	}
}
