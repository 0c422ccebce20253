/*
 * Code-behind for a user control that declares several groups of fields: edit boxes for fee
 * balances, TextTemplate and Label pairs for fee and payment actions, and the three grids gFees,
 * gFeeTransactions and gFeePayments with their columns. It contains no logic. OnInit subscribes an
 * empty Page_Load through InitializeComponent and then calls base.OnInit.
 */
namespace Welririx.CDR.Project
{
	using System;
	using System.Web;
	using System.Web.UI.WebControls;
	using System.Web.UI.HtmlControls;

    using Welririx.UI.Web;
	using Welririx.UI.Web.Controls;
	
	using Welririx.Core;
	using Welririx.Core.BLL;
	using Welririx.Core.Data;
	using Welririx.Core.Exception;
	
	
	public class ProjApplViewerTabFees : System.Web.UI.UserControl
	{
        #region Labels
        #pragma warning disable 0108
        //Fee ballance group box
        protected GroupBox gbFeeBalances;
        /// <summary>
        /// The warning disabled above is CS0108, a member hiding an inherited member of the same
        /// name; it stays off until after gcPaymentComments. These boxes sit under gbFeeBalances
        /// and are bound from markup by matching ID.
        /// </summary>
        protected EditBox ebUnpaidFees;
        protected EditBox ebPaidFees;
        protected EditBox ebOverPayments;
        protected EditBox ebPaidDeposits;
        protected EditBox ebDepositBalance;
        protected EditBox ebTotalPaidAtCost;
        //Fee management links and labels        
        protected TextTemplate ttActFeesPayFeesLink;
        /// <summary>
        /// Each action is a TextTemplate followed by a Label with a matching name, except that
        /// ttReviewAllDeposits pairs with labelActFeesViewAllDepositsLink and ttClearDeposits with
        /// labelActFeesClearDepositsLink, so searching by one name will not find its partner.
        /// </summary>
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
        //Payment Summary links & labels
        protected GroupArea GBFeePayments;
        /// <summary>
        /// The payment summary is held by GBFeePayments, a GroupArea rather than a GroupBox, and
        /// ttLastPaymentStatus pairs with labelLastPaymentStatusTxt.
        /// </summary>
        protected TextTemplate ttLastPaymentTxt;
        protected Welririx.UI.Web.Controls.Label labelLastPaymentTxt;
        protected TextTemplate ttReverseLastPaymentLink;
        protected Welririx.UI.Web.Controls.Label labelReverseLastPaymentLink;
        protected TextTemplate ttVoidLastPaymentLink;
        protected Welririx.UI.Web.Controls.Label labelVoidLastPaymentLink;
        protected TextTemplate ttLastPaymentStatus;
        protected Welririx.UI.Web.Controls.Label labelLastPaymentStatusTxt;
        /// <summary>
        /// Container control declared among the payment summary fields; nothing in this class sets
        /// its contents.
        /// </summary>
        protected UserControlContainer uccActFeePaymentSwap;
        //Fee grid parameters
        protected Grid gFees;
        /// <summary>
        /// Columns for gFees. The transaction grid below uses the separate fields gcFeeDescription
        /// and gcBudgetNo for similar headings, so edits to one grid do not carry over to the
        /// other.
        /// </summary>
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
        //Fee payments grid global parameters
        protected Grid gFeePayments;
        /// <summary>
        /// Payment grid columns; gcFeePaymentKey is a different field from the transaction grid's
        /// gcPaymentKey.
        /// </summary>
        protected GridColumn gcFeePaymentKey;
        protected GridColumn gcPaymentMethod;
        protected GridColumn gcPaymentStatus;
        protected GridColumn gcPaymentAmount;
        protected GridColumn gcPaymentAmountConfirmed;
        protected GridColumn gcPaymentComments;
        #pragma warning restore 0108
        #endregion

		/// <summary>
		/// Empty, so the tab runs no code of its own on load.
		/// </summary>
		private void Page_Load(object sender, System.EventArgs e)
		{
        }

		#region Web Form Designer generated code
		/// <summary>
		/// InitializeComponent subscribes Page_Load before base.OnInit continues initialisation.
		/// </summary>
		override protected void OnInit(EventArgs e)
		{
			//
			// CODEGEN: This call is required by the ASP.NET Web Form Designer.
			//
			InitializeComponent();
			base.OnInit(e);
		}
		
		/// <summary>
		///		Required method for Designer support - do not modify
		///		the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			this.Load += new System.EventHandler(this.Page_Load);
        }
        #endregion
    }
}
