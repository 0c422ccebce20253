<%@ Control Language="C#" %>
<w:AssetControl ID="AssetControl1" runat="server" Title="Asset" />
<w:Label ID="lbAssetDisable" runat="server" />
