/*
 * Code-behind for a tab control that shows fee balances, fee actions, fees, transactions and
 * payments. It declares protected fields for the server controls of its markup and attaches an
 * empty Load handler; nothing in the class reads or writes a control. ASP.NET binds each field to
 * the markup control whose ID matches the field name, so a field renamed without its control stays
 * null at run time. The fields fall into groups: balance edit boxes, action links as
 * template-and-label pairs, a last-payment area, a swap container, and three grids with their
 * columns.
 */
namespace Welririx.CDR.Project
{
    using System;
    using System.Web;
    using System.Web.UI.WebControls;
    using Welririx.Core;
    using Welririx.Core.Business;
    using Welririx.Core.Data.Database;
    using Welririx.Core.Security;
    using Welririx.Core.Utility;
    using Welririx.UI.Web;
    using Welririx.UI.Web.Controls;
    using Welririx.UI.Web.Events;
    using Welririx.UI.Web.Query;

    public class ProjApplViewerTabFeeTransactionsBilling : System.Web.UI.UserControl
    {
        /// <summary>
        /// First group: a group box and six edit boxes for balances. No code here fills them.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupBox gbFeeBalances;
        protected Welririx.UI.Web.Controls.EditBox ebUnpaidFees;
        protected Welririx.UI.Web.Controls.EditBox ebPaidFees;
        protected Welririx.UI.Web.Controls.EditBox ebOverPayments;
        protected Welririx.UI.Web.Controls.EditBox ebPaidDeposits;
        protected Welririx.UI.Web.Controls.EditBox ebDepositBalance;
        protected Welririx.UI.Web.Controls.EditBox ebTotalPaidAtCost;
        /// <summary>
        /// The action links are declared as TextTemplate and Label pairs, eight in a row. Each
        /// TextTemplate is directly followed by its Label.
        /// </summary>
        protected Welririx.UI.Web.Controls.TextTemplate ttActFeesPayFeesLink;
        protected Welririx.UI.Web.Controls.Label labelActFeesPayFeesLink;
        protected Welririx.UI.Web.Controls.TextTemplate ttActFeesCreateFeeLink;
        protected Welririx.UI.Web.Controls.Label labelActFeesCreateFeeLink;
        protected Welririx.UI.Web.Controls.TextTemplate ttActFeesRefundFeeLink;
        protected Welririx.UI.Web.Controls.Label labelActFeesRefundFeeLink;
        protected Welririx.UI.Web.Controls.TextTemplate ttActFeesRefundOverpaymentLink;
        protected Welririx.UI.Web.Controls.Label labelActFeesRefundOverpaymentLink;
        protected Welririx.UI.Web.Controls.TextTemplate ttActFeesTransferOverpaymentLink;
        protected Welririx.UI.Web.Controls.Label labelActFeesTransferOverpaymentLink;
        protected Welririx.UI.Web.Controls.TextTemplate ttActFeesRefundDepositsLink;
        protected Welririx.UI.Web.Controls.Label labelActFeesRefundDepositsLink;
        protected Welririx.UI.Web.Controls.TextTemplate ttReviewAllDeposits;
        protected Welririx.UI.Web.Controls.Label labelActFeesViewAllDepositsLink;
        protected Welririx.UI.Web.Controls.TextTemplate ttClearDeposits;
        protected Welririx.UI.Web.Controls.Label labelActFeesClearDepositsLink;
        /// <summary>
        /// Payment area: a GroupArea followed by four more template-and-label pairs for the last
        /// payment.
        /// </summary>
        protected Welririx.UI.Web.Controls.GroupArea GBFeePayments;
        protected Welririx.UI.Web.Controls.TextTemplate ttLastPaymentTxt;
        protected Welririx.UI.Web.Controls.Label labelLastPaymentTxt;
        protected Welririx.UI.Web.Controls.TextTemplate ttReverseLastPaymentLink;
        protected Welririx.UI.Web.Controls.Label labelReverseLastPaymentLink;
        protected Welririx.UI.Web.Controls.TextTemplate ttVoidLastPaymentLink;
        protected Welririx.UI.Web.Controls.Label labelVoidLastPaymentLink;
        protected Welririx.UI.Web.Controls.TextTemplate ttLastPaymentStatus;
        protected Welririx.UI.Web.Controls.Label labelLastPaymentStatusTxt;
        /// <summary>
        /// Container control. No code in this class places anything into it.
        /// </summary>
        protected Welririx.UI.Web.Controls.UserControlContainer uccActFeePaymentSwap;
        /// <summary>
        /// Three grids follow, each declared just before its columns: gFees with nine columns,
        /// gFeeTransactions with eleven, and gFeePayments with six.
        /// </summary>
        protected Welririx.UI.Web.Controls.Grid gFees;
        protected Welririx.UI.Web.Controls.GridColumn gcFeeStatus;
        protected Welririx.UI.Web.Controls.GridColumn gcFeeDesc;
        protected Welririx.UI.Web.Controls.GridColumn gcValue;
        protected Welririx.UI.Web.Controls.GridColumn gcQty;
        protected Welririx.UI.Web.Controls.GridColumn gcAmount;
        protected Welririx.UI.Web.Controls.GridColumn gcFeeAppliedBy;
        protected Welririx.UI.Web.Controls.GridColumn gcAppliedDate;
        protected Welririx.UI.Web.Controls.GridColumn gcBudgetNumber;
        protected Welririx.UI.Web.Controls.GridColumn gcFeeKey;
        protected Welririx.UI.Web.Controls.Grid gFeeTransactions;
        protected Welririx.UI.Web.Controls.GridColumn gcTranNo;
        protected Welririx.UI.Web.Controls.GridColumn gcTranDateTime;
        protected Welririx.UI.Web.Controls.GridColumn gcFeeDescription;
        protected Welririx.UI.Web.Controls.GridColumn gcTranType;
        protected Welririx.UI.Web.Controls.GridColumn gcTranAmt;
        protected Welririx.UI.Web.Controls.GridColumn gcPaymentKey;
        protected Welririx.UI.Web.Controls.GridColumn gcRefundTran;
        protected Welririx.UI.Web.Controls.GridColumn gcBudgetNo;
        protected Welririx.UI.Web.Controls.GridColumn gcReason;
        protected Welririx.UI.Web.Controls.GridColumn gcEmpID;
        protected Welririx.UI.Web.Controls.GridColumn gcAuth;
        protected Welririx.UI.Web.Controls.Grid gFeePayments;
        protected Welririx.UI.Web.Controls.GridColumn gcFeePaymentKey;
        protected Welririx.UI.Web.Controls.GridColumn gcPaymentMethod;
        protected Welririx.UI.Web.Controls.GridColumn gcPaymentStatus;
        protected Welririx.UI.Web.Controls.GridColumn gcPaymentAmount;
        protected Welririx.UI.Web.Controls.GridColumn gcPaymentAmountConfirmed;
        protected Welririx.UI.Web.Controls.GridColumn gcPaymentComments;

        #region OnLoads

        /// <summary>
        /// Handles the Page_Load event.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void Page_Load(object sender, System.EventArgs e)
        {
        }

        #endregion OnLoads

        /// <summary>
        /// InitializeComponent attaches Page_Load before base.OnInit runs. The handler's body is
        /// empty, so the Load phase does nothing for this control.
        /// </summary>
        protected override void OnInit(System.EventArgs e)
        {
            InitializeComponent();
            base.OnInit(e);
        }

        private void InitializeComponent()
        {
            this.Load += new System.EventHandler(Page_Load);
        }
    }
}
