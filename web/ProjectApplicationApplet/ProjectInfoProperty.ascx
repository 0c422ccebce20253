<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjectInfoProperty" %>
<w:GroupBox ID="hgbProperty" runat="server" Title="Property">
	<w:EditBox ID="hebPropertyID" runat="server" Title="Property ID" ReadOnly="true" Bind="ProjectApplication.Property.PropertyID" PopupEvent="PropertyIDPopupSearch" />
	<w:EditBox ID="hebLocation" runat="server" Title="Location" ReadOnly="true" Bind="ProjectApplication.Location" />
</w:GroupBox>
<w:GroupBox ID="gbAddress" runat="server" Title="Addresses">
	<w:Grid ID="gAddressesGrid" runat="server" Title="Addresses" Bind="ProjectApplication.Property.Addresses" KeyBind="AddressKey">
		<w:GridColumn ID="gcAddress" runat="server" Title="Address" Bind="FullAddress" />
	</w:Grid>
</w:GroupBox>
<w:GroupBox ID="gbParcel" runat="server" Title="Parcels">
	<w:Grid ID="gParcelsGrid" runat="server" Title="Parcels" Bind="ProjectApplication.Property.Parcels" KeyBind="ParcelKey">
		<w:GridColumn ID="gcParcelID" runat="server" Title="Parcel ID" Bind="ParcelID" />
	</w:Grid>
</w:GroupBox>
