<%@ Control Language="C#" %>
<w:NavigationBar ID="nbPopup" runat="server" Title="Search">
	<w:Button ID="btSearch" runat="server" Text="Search" Event="PerformSearch" />
	<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnCancel" />
</w:NavigationBar>
<w:GroupBox ID="gbFind" runat="server">
	<w:EditBox ID="ebFind" runat="server" Title="Starts with" />
</w:GroupBox>
<w:Grid ID="gdSearch" runat="server" OpenEvent="OnSelect" SingleSelect="true" />
