<%@ Control Language="C#" %>
<w:NavigationBar ID="nbEstimatedValuation" runat="server" Title="Job Estimations">
	<w:Button ID="btSearch" runat="server" Text="Search" Event="PerformSearch" />
	<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnCancel" />
</w:NavigationBar>
<w:GroupBox ID="gbEstimation" runat="server" Title="Job Estimation">
	<w:EditBox ID="ebName" runat="server" Title="Name" Bind="EstimatedValuation.Name" />
</w:GroupBox>
<w:Grid ID="gdSearch" runat="server" Title="Job Estimations" KeyBind="EstimatedValuation.EstimatedValuationKey" OpenEvent="OnSelect" SingleSelect="true">
	<w:GridColumn ID="gcKey" runat="server" Bind="EstimatedValuation.EstimatedValuationKey" Hidden="true" />
	<w:GridColumn ID="gcName" runat="server" Title="Name" Bind="EstimatedValuation.Name" />
	<w:GridColumn ID="gcArea" runat="server" Title="Area" Bind="EstimatedValuation.BuildingArea" />
	<w:GridColumn ID="gcValuation" runat="server" Title="Valuation" Bind="EstimatedValuation.Valuation" />
</w:Grid>
