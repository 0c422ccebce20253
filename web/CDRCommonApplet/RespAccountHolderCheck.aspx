<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head>
	<title>Responsible Account Holder</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmRespAccountHolderCheck" runat="server">
		<w:NavigationBar ID="nbRespAccountHolderCheck" runat="server" Title="Responsible Account Holder">
			<w:Button ID="btYes" runat="server" Text="Yes" Event="OnRespAccountCheckYesClick" />
			<w:Button ID="btNo" runat="server" Text="No" Event="OnRespAccountCheckNoClick" />
		</w:NavigationBar>
		<w:GroupBox ID="gbPrompt" runat="server">
			<w:Label ID="lblPromptText" runat="server" Text="Another applicant is responsible for the account. Make this applicant the responsible account holder instead?" />
		</w:GroupBox>
	</form>
</body>
</html>
