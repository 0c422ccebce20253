<%@ Control Language="C#" %>
<w:Grid ID="grCopySite" runat="server" Title="The source's primary site" Bind="CopySiteProperties" KeyBind="AssociatedPropertyKey" CanAdd="false" CanDelete="false" CanEdit="false">
	<w:GridColumn ID="gcCopyType" runat="server" Title="Kind" Bind="Type" />
	<w:GridColumn ID="gcCopyName" runat="server" Title="Site" Bind="SiteName" />
</w:Grid>
