<%@ Control Language="C#" %>
<w:Grid ID="grAddressProperties" runat="server" Title="Sites (one new application each)" Bind="NewSiteProperties" KeyBind="AssociatedPropertyKey" AddEvent="OnSitePropAdd" DeleteEvent="OnSitePropDelete">
	<w:GridColumn ID="gcSiteType" runat="server" Title="Kind" Bind="Type" />
	<w:GridColumn ID="gcSiteName" runat="server" Title="Site" Bind="SiteName" />
</w:Grid>
