<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head>
	<title>Transactions</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmTransactions" runat="server">
		<w:NavigationBar ID="nbTransactions" runat="server" Title="Transactions">
			<w:Button ID="btClose" runat="server" Text="Close" Event="OnCloseWindow" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Application">
			<w:EditBox ID="ebApplicationNumber" runat="server" Title="Application" ReadOnly="true" Bind="ProjectApplication.ApplicationNumber" />
		</w:GroupBox>
		<w:Grid ID="gFeeTransactions" runat="server" Title="Fee transactions" Bind="ProjectApplication.Application.FeeTransactions" KeyBind="FeeTransactionKey">
			<w:GridColumn ID="gcTransactionDate" runat="server" Title="Date" Bind="TransactionDateTime" />
			<w:GridColumn ID="gcTransactionType" runat="server" Title="Transaction" Bind="TransactionType" />
			<w:GridColumn ID="gcDescription" runat="server" Title="Description" Bind="Description" />
			<w:GridColumn ID="gcAmount" runat="server" Title="Amount" Bind="Amount" />
		</w:Grid>
	</form>
</body>
</html>
