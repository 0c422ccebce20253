<%@ Control Language="C#" %>
<w:Grid ID="gridApplicationDetails" runat="server" Title="Application Details" Bind="ProjectApplication.Details" KeyBind="ApplicationDetailKey" AddEvent="OnAddDetail" DeleteEvent="OnDeleteDetail">
	<w:GridColumn ID="Description" runat="server" Title="Detail" Bind="ApplicationDetailType.Description" />
	<w:GridColumn ID="gcDisplayOrder" runat="server" Title="Order" Bind="ApplicationDetailType.DisplayOrder" />
	<w:MenuCommand ID="mcEditDetail" runat="server" Text="Edit Detail" Event="OnEditDetail" />
</w:Grid>
