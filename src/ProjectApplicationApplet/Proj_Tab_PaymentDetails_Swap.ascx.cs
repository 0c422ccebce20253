/*
 * Declares the fees tab's controls as protected fields. They are a group box of fee balance edit
 * boxes, TextTemplate and Label pairs for fee, deposit and last payment actions, a swap container,
 * and three grids for fees, fee transactions and fee payments with their columns. ASP.NET fills
 * each field from the markup control with the same ID. The only method, Page_Load, is empty, so
 * everything the tab shows comes from the markup or from code outside this class.
 */
namespace ProjectApplicationApplet
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;
	using Welririx.UI.Web.Controls;

	/// <summary>
	/// Fee, deposit and payment tab. It derives from System.Web.UI.UserControl, not from the Welririx page
	/// types used by the other viewer pages, and it has no OnInit override.
	/// </summary>
	public class ProjApplViewerTabFees : System.Web.UI.UserControl
	{
		/// <summary>
		/// These edit boxes sit under gbFeeBalances. Their values are not set anywhere in this
		/// class.
		/// </summary>
		protected GroupBox gbFeeBalances;
		protected EditBox ebUnpaidFees;
		protected EditBox ebPaidFees;
		protected EditBox ebOverPayments;
		protected EditBox ebPaidDeposits;
		protected EditBox ebDepositBalance;
		protected EditBox ebTotalPaidAtCost;
		/// <summary>
		/// Each TextTemplate field is declared next to a Label field. The names within a pair do
		/// not always match, as with ttReviewAllDeposits and labelActFeesViewAllDepositsLink, so
		/// find each field's ID in the markup before renaming it.
		/// </summary>
		protected TextTemplate ttActFeesPayFeesLink;
		protected Welririx.UI.Web.Controls.Label labelActFeesPayFeesLink;
		protected TextTemplate ttActFeesCreateFeeLink;
		protected Welririx.UI.Web.Controls.Label labelActFeesCreateFeeLink;
		protected TextTemplate ttActFeesRefundFeeLink;
		protected Welririx.UI.Web.Controls.Label labelActFeesRefundFeeLink;
		protected TextTemplate ttActFeesRefundOverpaymentLink;
		protected Welririx.UI.Web.Controls.Label labelActFeesRefundOverpaymentLink;
		protected TextTemplate ttActFeesTransferOverpaymentLink;
		protected Welririx.UI.Web.Controls.Label labelActFeesTransferOverpaymentLink;
		protected TextTemplate ttActFeesRefundDepositsLink;
		protected Welririx.UI.Web.Controls.Label labelActFeesRefundDepositsLink;
		protected TextTemplate ttReviewAllDeposits;
		protected Welririx.UI.Web.Controls.Label labelActFeesViewAllDepositsLink;
		protected TextTemplate ttClearDeposits;
		protected Welririx.UI.Web.Controls.Label labelActFeesClearDepositsLink;
		protected GroupArea GBFeePayments;
		protected TextTemplate ttLastPaymentTxt;
		protected Welririx.UI.Web.Controls.Label labelLastPaymentTxt;
		protected TextTemplate ttReverseLastPaymentLink;
		protected Welririx.UI.Web.Controls.Label labelReverseLastPaymentLink;
		protected TextTemplate ttVoidLastPaymentLink;
		protected Welririx.UI.Web.Controls.Label labelVoidLastPaymentLink;
		protected TextTemplate ttLastPaymentStatus;
		protected Welririx.UI.Web.Controls.Label labelLastPaymentStatusTxt;
		/// <summary>
		/// Declared as a container for a swapped-in user control. Nothing in this class loads a
		/// control into it.
		/// </summary>
		protected UserControlContainer uccActFeePaymentSwap;
		/// <summary>
		/// Each grid's column fields follow the grid's own declaration. A column field is bound
		/// only if the markup gives it that exact ID.
		/// </summary>
		protected Grid gFees;
		protected GridColumn gcFeeStatus;
		protected GridColumn gcFeeDesc;
		protected GridColumn gcValue;
		protected GridColumn gcQty;
		protected GridColumn gcAmount;
		protected GridColumn gcFeeAppliedBy;
		protected GridColumn gcAppliedDate;
		protected GridColumn gcBudgetNumber;
		protected GridColumn gcFeeKey;
		protected Grid gFeeTransactions;
		protected GridColumn gcTranNo;
		protected GridColumn gcTranDateTime;
		protected GridColumn gcFeeDescription;
		protected GridColumn gcTranType;
		protected GridColumn gcTranAmt;
		protected GridColumn gcPaymentKey;
		protected GridColumn gcRefundTran;
		protected GridColumn gcBudgetNo;
		protected GridColumn gcReason;
		protected GridColumn gcEmpID;
		protected GridColumn gcAuth;
		protected Grid gFeePayments;
		protected GridColumn gcFeePaymentKey;
		protected GridColumn gcPaymentMethod;
		protected GridColumn gcPaymentStatus;
		protected GridColumn gcPaymentAmount;
		protected GridColumn gcPaymentAmountConfirmed;
		protected GridColumn gcPaymentComments;

		/// <summary>
		/// Nothing in this class subscribes this handler to Load. It runs only if the framework
		/// binds it by name or other code attaches it, and its empty body changes nothing either
		/// way.
		/// </summary>
		protected void Page_Load(object sender, System.EventArgs e)
		{
		}
	}
}
