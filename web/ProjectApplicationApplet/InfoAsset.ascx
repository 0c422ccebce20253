<%@ Control Language="C#" Inherits="Welririx.CDR.Project.InfoAsset" %>
<w:AssetControl ID="AssetControl1" runat="server" Title="Asset" />
