<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjPrimaryChkBillAcctChng" %>
<!DOCTYPE html>
<html>
<head>
	<title>Change Associated Account</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmProjPrimaryChkBillAcctChng" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Change Associated Account" />
		<w:GroupBox ID="GroupBox1" runat="server">
			<w:Label ID="lblPromptText" runat="server" Text="The primary applicant is no longer the one responsible for the account. Go on?" />
			<w:Button ID="button1" runat="server" Text="Continue" Event="OnProjPrimaryCheckBoxDeselect" />
		</w:GroupBox>
	</form>
</body>
</html>
