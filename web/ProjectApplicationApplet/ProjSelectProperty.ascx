<%@ Control Language="C#" %>
<w:GroupBox ID="gbProperty" runat="server" Title="Property">
	<w:EditBox ID="ebPropertyID" runat="server" Title="Property ID" Bind="AssociatedProperty.Property.PropertyID" PopupEvent="PropertyIDPopupSearch" ChangeEvent="OnFindByID" />
</w:GroupBox>
