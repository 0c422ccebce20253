<%@ Control Language="C#" %>
<w:NavigationBar ID="nbFilterCode" runat="server" Title="Select a Code">
	<w:Button ID="btSearch" runat="server" Text="Search" Event="PerformSearch" />
	<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnCancel" />
</w:NavigationBar>
<w:GroupBox ID="gbCode" runat="server">
	<w:Label ID="lbGroup" runat="server" />
	<w:EditBox ID="ebCode" runat="server" Title="Code" />
</w:GroupBox>
<w:Grid ID="gdSearch" runat="server" OpenEvent="OnSelect" SingleSelect="true" />
