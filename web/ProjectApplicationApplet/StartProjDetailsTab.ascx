<%@ Control Language="C#" %>
<w:Grid ID="gDetails" runat="server" Title="Details" Bind="ProjectApplication.Details" KeyBind="ApplicationDetailKey">
	<w:GridColumn ID="gcDetailType" runat="server" Title="Detail" Bind="ApplicationDetailType.Description" />
</w:Grid>
<w:UserControlContainer ID="uccDetailSwap" runat="server" />
