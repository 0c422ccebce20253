<%@ Control Language="C#" %>
<w:NavigationBar ID="nbBrowserInfo" runat="server" Title="Application Browser Information">
	<w:Button ID="btnClose" runat="server" Text="Close" Event="OnCloseWindow" />
</w:NavigationBar>
<div class="blank">You may not view this application.</div>
