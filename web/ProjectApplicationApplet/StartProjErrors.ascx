<%@ Control Language="C#" %>
<w:NavigationBar ID="nbStartErrors" runat="server" Title="The application cannot be saved yet">
	<w:Button ID="btOK" runat="server" Text="OK" Event="OnOK" />
</w:NavigationBar>
<w:Grid ID="gdErrors" runat="server" Title="Missing or invalid">
	<w:GridColumn ID="gcError" runat="server" Title="Where" Bind="Error" />
	<w:GridColumn ID="gcMessage" runat="server" Title="Message" Bind="Message" />
	<w:GridColumn ID="gcDescription" runat="server" Title="Description" Bind="Description" />
</w:Grid>
