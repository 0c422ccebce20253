<%@ Control Language="C#" %>
<w:Grid ID="gdApplication" runat="server" Title="Applications added to the group" Bind="LinkedApplications" KeyBind="ApplicationRelatedLinkKey" CanAdd="false" CanDelete="false" CanEdit="false">
	<w:GridColumn ID="gcRelatedApplicationKey" runat="server" Title="Application key" Bind="RelatedApplicationKey" />
</w:Grid>
