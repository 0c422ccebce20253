<%@ Control Language="C#" %>
<w:Grid ID="grCopySite" runat="server" Title="The source's primary site" Bind="CopySiteProperties" KeyBind="AssociatedPropertyKey" CanAdd="false" CanDelete="false" CanEdit="false">
	<w:GridColumn ID="gcCopyType" runat="server" Title="Kind" Bind="Type" />
	<w:GridColumn ID="gcCopyAddress" runat="server" Title="Address" Bind="Address.FullAddress" />
	<w:GridColumn ID="gcCopyParcel" runat="server" Title="Parcel" Bind="Parcel.ParcelID" />
	<w:GridColumn ID="gcCopyProperty" runat="server" Title="Property" Bind="Property.PropertyID" />
</w:Grid>
