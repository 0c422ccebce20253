<%@ Control Language="C#" %>
<w:NavigationBar ID="nbGroupPopup" runat="server" Title="Application Groups">
	<w:Button ID="btSearch" runat="server" Text="Search" Event="PerformSearch" />
	<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnCancel" />
</w:NavigationBar>
<w:GroupBox ID="gbFind" runat="server">
	<w:EditBox ID="ebGroupName" runat="server" Title="Group name" Bind="ApplicationGroup.ApplicationGroupName" />
</w:GroupBox>
<w:Grid ID="gdSearch" runat="server" Title="Groups" KeyBind="ApplicationGroup.ApplicationGroupKey" OpenEvent="OnSelect" SingleSelect="true">
	<w:GridColumn ID="gcGroupKey" runat="server" Bind="ApplicationGroup.ApplicationGroupKey" Hidden="true" />
	<w:GridColumn ID="gcGroupName" runat="server" Title="Group" Bind="ApplicationGroup.ApplicationGroupName" />
</w:Grid>
