<%@ Control Language="C#" %>
<w:GroupArea ID="gaSite" runat="server" Title="Site">
	<w:EditBox ID="ebProperty" runat="server" Title="Property ID" ReadOnly="true" Bind="ProjectApplication.Property.PropertyID" />
	<w:Label ID="lbPropertyViewer" runat="server" Text="Property information" InfoViewer="OnPropertyInfoViewer" />
	<w:EditBox ID="ebAddress" runat="server" Title="Address" ReadOnly="true" Bind="ProjectApplication.Address.FullAddress" />
	<w:EditBox ID="ebLocation" runat="server" Title="Location" ReadOnly="true" Bind="ProjectApplication.Location" />
	<w:TextButton ID="tbBrowserInfo" runat="server" Text="Browser information" Event="OnOpenApplet" Argument="Welririx.CDR.Project.ProjBrowserInfoApplet|ProjectApplication.ProjectApplicationKey" />
</w:GroupArea>
