<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head>
	<title>Remove Link</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmLinkDeleteConfirm" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Remove Link" />
		<w:GroupBox ID="GroupBox1" runat="server">
			<w:Label ID="lbConfirm" runat="server" Text="The linked application inherits planning conditions. Remove the link?" />
			<w:Button ID="btOK" runat="server" Text="OK" Event="OnLinkDeleteConfirmOK" />
			<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnLinkDeleteConfirmCancel" />
		</w:GroupBox>
	</form>
</body>
</html>
