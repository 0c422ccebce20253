<%@ Control Language="C#" %>
<w:NavigationBar ID="nbDetailTypes" runat="server" Title="Add an Application Detail">
	<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnCancel" />
</w:NavigationBar>
<w:Grid ID="gdDetailTypes" runat="server" Title="Detail types" Bind="DetailTypes" KeyBind="ApplicationDetailTypeKey" OpenEvent="OnSelect" SingleSelect="true">
	<w:GridColumn ID="gcDescription" runat="server" Title="Detail" Bind="Description" />
	<w:GridColumn ID="gcDisplayOrder" runat="server" Title="Order" Bind="DisplayOrder" />
</w:Grid>
