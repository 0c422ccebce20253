<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjApplViewerTabFeeTransactionsBilling" %>
<w:GroupBox ID="gbFeeBalances" runat="server" Title="Balances">
	<w:EditBox ID="ebUnpaidFees" runat="server" Title="Unpaid fees" ReadOnly="true" Bind="ProjectApplication.Application.TotalUnpaidFees" />
	<w:EditBox ID="ebPaidFees" runat="server" Title="Paid fees" ReadOnly="true" Bind="ProjectApplication.Application.TotalPaidFees" />
</w:GroupBox>
<w:GroupArea ID="gaFeeActions" runat="server" Title="Fees">
	<w:TextTemplate ID="ttActFeesCreateFeeLink" runat="server"><w:Label ID="labelActFeesCreateFeeLink" runat="server" Text="Create a fee" InfoViewer="OnFeeAddRow" /></w:TextTemplate>
	<w:TextTemplate ID="ttReviewAllDeposits" runat="server"><w:Label ID="labelActFeesViewAllDepositsLink" runat="server" Text="View all deposits" InfoViewer="OnViewAllDeposits" /></w:TextTemplate>
	<w:TextTemplate ID="ttViewTransactions" runat="server"><w:TextButton ID="tbViewTransactions" runat="server" Text="View transactions" Event="OnOpenApplet" Argument="Welririx.CDR.Project.ProjectViewTransactionApplet|ProjectApplication.ProjectApplicationKey" /></w:TextTemplate>
</w:GroupArea>
<w:Grid ID="gFees" runat="server" Title="Fees" Bind="ProjectApplication.Application.Fees" KeyBind="FeeKey">
	<w:GridColumn ID="gcFeeDesc" runat="server" Title="Fee" Bind="Description" />
	<w:GridColumn ID="gcAmount" runat="server" Title="Amount" Bind="Amount" />
	<w:GridColumn ID="gcFeeKey" runat="server" Bind="FeeKey" Hidden="true" />
</w:Grid>
<w:GroupArea ID="GBFeePayments" runat="server" Title="Payments">
	<w:TextTemplate ID="ttReverseLastPaymentLink" runat="server"><w:Label ID="labelReverseLastPaymentLink" runat="server" Text="Reverse the last payment" InfoViewer="OnReverseLastPayment" /></w:TextTemplate>
	<w:TextTemplate ID="ttVoidLastPaymentLink" runat="server"><w:Label ID="labelVoidLastPaymentLink" runat="server" Text="Void the last payment" InfoViewer="OnVoidLastPayment" /></w:TextTemplate>
	<w:UserControlContainer ID="uccActFeePaymentSwap" runat="server" />
</w:GroupArea>
<w:Grid ID="gFeePayments" runat="server" Title="Payments" Bind="ProjectApplication.Application.FeePayments" KeyBind="PaymentKey">
	<w:GridColumn ID="gcFeePaymentKey" runat="server" Title="Payment #" Bind="PaymentKey" />
	<w:GridColumn ID="gcPaymentMethod" runat="server" Title="Method" Bind="PaymentMethod" />
	<w:GridColumn ID="gcPaymentStatus" runat="server" Title="Status" Bind="PaymentStatus" />
	<w:GridColumn ID="gcPaymentAmount" runat="server" Title="Amount" Bind="Amount" />
	<w:GridColumn ID="gcPaymentComments" runat="server" Title="Comments" Bind="Comments" />
</w:Grid>
