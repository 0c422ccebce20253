<%@ Control Language="C#" %>
<w:Grid ID="grAddressProperties" runat="server" Title="Sites (one new application each)" Bind="NewSiteProperties" KeyBind="AssociatedPropertyKey" AddEvent="OnSitePropAdd" DeleteEvent="OnSitePropDelete">
	<w:GridColumn ID="gcSiteType" runat="server" Title="Kind" Bind="Type" />
	<w:GridColumn ID="gcSiteAddress" runat="server" Title="Address" Bind="Address.FullAddress" />
	<w:GridColumn ID="gcSiteParcel" runat="server" Title="Parcel" Bind="Parcel.ParcelID" />
	<w:GridColumn ID="gcSiteProperty" runat="server" Title="Property" Bind="Property.PropertyID" />
</w:Grid>
