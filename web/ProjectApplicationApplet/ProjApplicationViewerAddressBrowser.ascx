<%@ Control Language="C#" %>
<w:GroupArea ID="gaSite" runat="server" Title="Site">
	<w:EditBox ID="ebAddress" runat="server" Title="Address" ReadOnly="true" Bind="ProjectApplication.Address.FullAddress" />
	<w:Label ID="lbAddressViewer" runat="server" Text="Address information" InfoViewer="OnAddressInfoViewer" />
	<w:EditBox ID="ebLocation" runat="server" Title="Location" ReadOnly="true" Bind="ProjectApplication.Location" />
	<w:TextButton ID="tbBrowserInfo" runat="server" Text="Browser information" Event="OnOpenApplet" Argument="Welririx.CDR.Project.ProjBrowserInfoApplet|ProjectApplication.ProjectApplicationKey" />
</w:GroupArea>
