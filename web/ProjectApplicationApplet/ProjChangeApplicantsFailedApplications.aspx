<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head>
	<title>Failed Applications</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmFailedApplications" runat="server">
		<w:NavigationBar ID="nbFailedApplications" runat="server" Title="The applicants of these applications were not changed">
			<w:Button ID="btClose" runat="server" Text="Close" Event="OnCloseFailedApplications" />
		</w:NavigationBar>
		<w:Grid ID="gFailedApplications" runat="server" Title="Failed Applications" Bind="FailedApplications" KeyBind="ProjectApplicationKey">
			<w:GridColumn ID="gcApplicationNumber" runat="server" Title="Application #" Bind="ApplicationNumber" />
			<w:GridColumn ID="gcApplicationType" runat="server" Title="Type" Bind="ApplicationType.ApplicationType" />
			<w:GridColumn ID="gcStatus" runat="server" Title="Status" Bind="ProjectApplicationStatus.Code" />
		</w:Grid>
	</form>
</body>
</html>
