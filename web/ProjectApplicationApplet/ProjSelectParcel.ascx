<%@ Control Language="C#" %>
<w:GroupBox ID="gbParcel" runat="server" Title="Parcel">
	<w:EditBox ID="ebParcelID" runat="server" Title="Parcel ID" Bind="AssociatedProperty.Parcel.ParcelID" PopupEvent="OnFindByID" ChangeEvent="OnFindByID" />
</w:GroupBox>
