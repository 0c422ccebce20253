<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjViewDeposits" %>
<!DOCTYPE html>
<html>
<head>
	<title>Deposits</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmDeposits" runat="server">
		<w:NavigationBar ID="NBProjViewDeposits" runat="server" Title="Deposits">
			<w:Button ID="btClose" runat="server" Text="Close" Event="OnCloseWindow" />
		</w:NavigationBar>
		<w:GroupBox ID="gbApplication" runat="server" Title="Application">
			<w:EditBox ID="ebApplicationNumber" runat="server" Title="Application" ReadOnly="true" Bind="ProjectApplication.ApplicationNumber" />
		</w:GroupBox>
		<w:Grid ID="gDeposits" runat="server" Title="Deposits" Bind="ProjectApplication.Application.Deposits" KeyBind="DepositKey">
			<w:GridColumn ID="gcDepositDate" runat="server" Title="Date" Bind="DepositDateTime" />
			<w:GridColumn ID="gcDepositType" runat="server" Title="Deposit" Bind="DepositType" />
			<w:GridColumn ID="gcDepositAmount" runat="server" Title="Amount" Bind="Amount" />
			<w:GridColumn ID="gcDepositBalance" runat="server" Title="Balance" Bind="Balance" />
			<w:GridColumn ID="gcDepositComments" runat="server" Title="Comments" Bind="Comments" />
		</w:Grid>
	</form>
</body>
</html>
