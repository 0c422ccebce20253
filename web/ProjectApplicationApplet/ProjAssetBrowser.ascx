<%@ Control Language="C#" %>
<w:GroupArea ID="gaSite" runat="server" Title="Site">
	<w:EditBox ID="ebAsset" runat="server" Title="Asset ID" ReadOnly="true" Bind="ProjectApplication.Asset.AssetID" />
	<w:Label ID="lbAssetViewer" runat="server" Text="Asset information" InfoViewer="OnAssetInfoViewer" />
	<w:EditBox ID="ebLocation" runat="server" Title="Location" ReadOnly="true" Bind="ProjectApplication.Location" />
	<w:TextButton ID="tbBrowserInfo" runat="server" Text="Browser information" Event="OnOpenApplet" Argument="Welririx.CDR.Project.ProjBrowserInfoApplet|ProjectApplication.ProjectApplicationKey" />
</w:GroupArea>
