<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head>
	<title>Remove From Group</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmRemoveFromGroup" runat="server">
		<w:NavigationBar ID="nbRemoveFromGroup" runat="server" Title="Remove From Group">
			<w:Button ID="btRemove" runat="server" Text="Remove" Event="OnRemoveFromApplicationGroup" />
			<w:Button ID="btClose" runat="server" Text="Close" Event="OnCloseWindow" />
		</w:NavigationBar>
		<w:GroupBox ID="gbApplication" runat="server" Title="Application">
			<w:Label ID="lblApNumber" runat="server" Bind="ProjectApplication.ApplicationNumber" />
		</w:GroupBox>
		<w:Grid ID="gApplicationGroups" runat="server" Title="Groups of the application" Bind="ProjectApplication.Application.ApplicationGroupLinks" KeyBind="ApplicationGroupLinkKey">
			<w:GridColumn ID="gcGroupKey" runat="server" Bind="ApplicationGroup.ApplicationGroupKey" Hidden="true" />
			<w:GridColumn ID="gcGroupName" runat="server" Title="Group" Bind="ApplicationGroup.ApplicationGroupName" />
		</w:Grid>
	</form>
</body>
</html>
