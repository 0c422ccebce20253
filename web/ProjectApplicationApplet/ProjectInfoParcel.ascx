<%@ Control Language="C#" %>
<w:GroupBox ID="gbParcel" runat="server" Title="Parcel">
	<w:EditBox ID="ebParcelID" runat="server" Title="Parcel ID" Bind="ProjectApplication.Parcel.ParcelID" PopupEvent="OnParcelPopup" />
	<w:Button ID="btParcelID" runat="server" Text="Apply" Event="OnParcelIDChanged" />
</w:GroupBox>
