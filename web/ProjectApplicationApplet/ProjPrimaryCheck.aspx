<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjPrimaryCheck" %>
<!DOCTYPE html>
<html>
<head>
	<title>Primary Applicant Confirmation</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmProjPrimaryCheck" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Primary Applicant Confirmation" />
		<w:GroupBox ID="GroupBox1" runat="server">
			<asp:Label ID="Label1" runat="server" Text="Make this applicant the primary applicant?" />
			<w:Button ID="button1" runat="server" Text="Make Primary" Event="OnProjPrimaryCheckBoxSelect" />
		</w:GroupBox>
	</form>
</body>
</html>
