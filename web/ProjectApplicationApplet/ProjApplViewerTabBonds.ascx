<%@ Control Language="C#" %>
<w:Grid ID="grBonds" runat="server" Title="Bonds" Bind="ProjectApplication.Application.BondApplications" KeyBind="BondApplicationKey" DeleteEvent="OnRemoveBond">
	<w:GridColumn ID="gcBondNumber" runat="server" Title="Bond #" Bind="BondNumber" />
	<w:GridColumn ID="gcBondAmount" runat="server" Title="Amount" Bind="Amount" />
</w:Grid>
