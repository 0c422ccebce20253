<%@ Control Language="C#" %>
<w:GroupArea ID="gaSite" runat="server" Title="Site">
	<w:EditBox ID="ebParcel" runat="server" Title="Parcel ID" ReadOnly="true" Bind="ProjectApplication.Parcel.ParcelID" />
	<w:Label ID="lbParcelViewer" runat="server" Text="Parcel information" InfoViewer="OnParcelInfoViewer" />
	<w:EditBox ID="ebAddress" runat="server" Title="Address" ReadOnly="true" Bind="ProjectApplication.Address.FullAddress" />
	<w:EditBox ID="ebLocation" runat="server" Title="Location" ReadOnly="true" Bind="ProjectApplication.Location" />
	<w:TextButton ID="tbBrowserInfo" runat="server" Text="Browser information" Event="OnOpenApplet" Argument="Welririx.CDR.Project.ProjBrowserInfoApplet|ProjectApplication.ProjectApplicationKey" />
</w:GroupArea>
