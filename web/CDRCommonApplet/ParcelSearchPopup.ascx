<%@ Control Language="C#" %>
<w:NavigationBar ID="nbParcelSearch" runat="server" Title="Search Parcels">
	<w:Button ID="btSearch" runat="server" Text="Search" Event="PerformSearch" />
	<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnCancel" />
</w:NavigationBar>
<w:GroupBox ID="gbParcel" runat="server" Title="Parcel">
	<w:EditBox ID="ebParcelID" runat="server" Title="Parcel ID" Bind="Parcel.ParcelID" />
</w:GroupBox>
<w:Grid ID="gdSearch" runat="server" Title="Parcels" KeyBind="Parcel.ParcelKey" OpenEvent="OnSelect" SingleSelect="true">
	<w:GridColumn ID="gcParcelKey" runat="server" Bind="Parcel.ParcelKey" Hidden="true" />
	<w:GridColumn ID="gcParcelID" runat="server" Title="Parcel ID" Bind="Parcel.ParcelID" />
</w:Grid>
