<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.AppletHostPage" %>
<!DOCTYPE html>
<html>
<head>
	<title>Project Applications</title>
	<link rel="stylesheet" href="style.css" />
</head>
<body>
	<div class="header"><a href="Default.aspx">Main page</a> &gt; <asp:Literal ID="ltTitle" runat="server" /></div>
	<form id="frmApplet" runat="server">
		<asp:PlaceHolder ID="phView" runat="server" />
	</form>
</body>
</html>
