<%@ Control Language="C#" %>
<w:NavigationBar ID="nbPropertySearch" runat="server" Title="Search Properties">
	<w:Button ID="btSearch" runat="server" Text="Search" Event="PerformSearch" />
	<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnCancel" />
</w:NavigationBar>
<w:GroupBox ID="gbProperty" runat="server" Title="Property">
	<w:EditBox ID="ebPropertyID" runat="server" Title="Property ID" Bind="PropertyInformation.PropertyID" />
</w:GroupBox>
<w:Grid ID="gdSearch" runat="server" Title="Properties" KeyBind="PropertyInformation.PropertyKey" OpenEvent="OnSelect" SingleSelect="true">
	<w:GridColumn ID="gcPropertyKey" runat="server" Bind="PropertyInformation.PropertyKey" Hidden="true" />
	<w:GridColumn ID="gcPropertyID" runat="server" Title="Property ID" Bind="PropertyInformation.PropertyID" />
</w:Grid>
