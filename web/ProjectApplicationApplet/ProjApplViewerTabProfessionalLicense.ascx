<%@ Control Language="C#" %>
<w:Grid ID="gRequiredLicenses" runat="server" Title="Required Licenses" />
<w:Grid ID="gContractorLicenses" runat="server" Title="Associated Licenses" />
