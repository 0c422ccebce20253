<%@ Control Language="C#" %>
<w:Grid ID="GDProjValuation0" runat="server" Title="Valuations" Bind="ProjectApplication.Valuations" KeyBind="ValuationKey" AddEvent="OnValuationAdd" ChangeEvent="OnValuationUpdate" DeleteEvent="OnValuationDelete" SingleSelect="true">
	<w:GridColumn ID="gcValuationSetup" runat="server" Title="Valuation" Bind="ValuationSetup.Description" />
	<w:GridColumn ID="gcValuationArea" runat="server" Title="Area" Bind="BuildingArea" />
	<w:GridColumn ID="gcValuationAmount" runat="server" Title="Valuation" Bind="CalculatedValuation" />
</w:Grid>
<w:EditBox ID="ebCalculatedValuation" runat="server" Title="Total" ReadOnly="true" Bind="ProjectApplication.CalculatedValuation" />
