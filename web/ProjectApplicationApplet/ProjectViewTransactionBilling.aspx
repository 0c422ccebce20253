<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjectViewTransactionBilling" %>
<!DOCTYPE html>
<html>
<head>
	<title>Transactions</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmTransactionsBilling" runat="server">
		<w:NavigationBar ID="nbBldgWorkBenchEdit" runat="server" Title="Transactions">
			<w:Button ID="btClose" runat="server" Text="Close" Event="OnCloseWindow" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Application">
			<w:EditBox ID="ebApplicationNumber" runat="server" Title="Application" ReadOnly="true" Bind="ProjectApplication.ApplicationNumber" />
		</w:GroupBox>
		<w:Grid ID="gFeeTransactions" runat="server" Title="Fee transactions" KeyBind="gcTransactionKey">
			<w:GridColumn ID="gcTransactionKey" runat="server" Hidden="true" />
			<w:GridColumn ID="gcTransactionDate" runat="server" Title="Date" />
			<w:GridColumn ID="gcTransactionType" runat="server" Title="Transaction" />
			<w:GridColumn ID="gcDescription" runat="server" Title="Description" />
			<w:GridColumn ID="gcAmount" runat="server" Title="Amount" />
			<w:GridColumn ID="gcAccount" runat="server" Title="Account" />
		</w:Grid>
	</form>
</body>
</html>
