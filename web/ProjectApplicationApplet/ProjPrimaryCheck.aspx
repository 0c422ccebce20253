<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjPrimaryCheck" %>
<!DOCTYPE html>
<html>
<head>
	<title>Primary Applicant Confirmation</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmProjPrimaryCheck" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Primary Applicant Confirmation">
			<w:Button ID="button1" runat="server" Text="Yes" Event="OnPrimaryCheckYesClick" />
			<w:Button ID="button2" runat="server" Text="No" Event="OnPrimaryCheckNoClick" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server">
			<asp:Label ID="Label1" runat="server" Text="Another applicant is the primary applicant. Make this applicant the primary applicant instead?" />
		</w:GroupBox>
	</form>
</body>
</html>
