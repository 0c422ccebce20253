<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjPrimaryChkBillAcctChng" %>
<!DOCTYPE html>
<html>
<head>
	<title>Change Associated Account</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmProjPrimaryChkBillAcctChng" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Change Associated Account">
			<w:Button ID="button1" runat="server" Text="OK" Event="OnPrimaryCheckAndBillingAccountChangeOk" />
			<w:Button ID="button2" runat="server" Text="Cancel" Event="OnPrimaryCheckAndBillingAccountChangeCancel" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server">
			<w:Label ID="lblPromptText" runat="server" Text="The account associated with the application changes to the account of its new responsible account holder." />
		</w:GroupBox>
		<w:GroupBox ID="gbSupApproval" runat="server" Title="Supervisor Approval">
			<w:EditBox ID="ebsupusername" runat="server" Title="Supervisor user name" Bind="SupervisorApproval.Supervisor.UserName" Required="true" />
			<w:EditBox ID="ebSupPassword" runat="server" Title="Password" Password="true" />
		</w:GroupBox>
		<w:GroupBox ID="gbComments" runat="server" Title="Comments">
			<w:HTMLComments ID="htmlComments" runat="server" />
		</w:GroupBox>
	</form>
</body>
</html>
