<%@ Control Language="C#" %>
<w:NavigationBar ID="nbValuationSetup" runat="server" Title="Valuation Set-ups">
	<w:Button ID="btSearch" runat="server" Text="Search" Event="PerformSearch" />
	<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnCancel" />
</w:NavigationBar>
<w:GroupBox ID="gbValuationSetup" runat="server" Title="Set-up">
	<w:EditBox ID="ebUseGroup" runat="server" Title="Use group" Bind="ValuationSetup.UseGroup.Code" />
	<w:EditBox ID="ebConstructionType" runat="server" Title="Construction type" Bind="ValuationSetup.ConstructionType.Code" />
	<w:EditBox ID="ebModifier" runat="server" Title="Modifier" Bind="ValuationSetup.ValuationModifier.Code" />
</w:GroupBox>
<w:Grid ID="gdSearch" runat="server" Title="Set-ups" KeyBind="ValuationSetup.ValuationSetupKey" OpenEvent="OnSelect" SingleSelect="true">
	<w:GridColumn ID="gcValuationSetupKey" runat="server" Bind="ValuationSetup.ValuationSetupKey" Hidden="true" />
	<w:GridColumn ID="gcCode" runat="server" Title="Set-up" Bind="ValuationSetup.Code" />
	<w:GridColumn ID="gcDescription" runat="server" Title="Description" Bind="ValuationSetup.Description" />
	<w:GridColumn ID="gcUseGroup" runat="server" Title="Use group" Bind="ValuationSetup.UseGroup.Code" />
	<w:GridColumn ID="gcConstructionType" runat="server" Title="Construction type" Bind="ValuationSetup.ConstructionType.Code" />
	<w:GridColumn ID="gcModifier" runat="server" Title="Modifier" Bind="ValuationSetup.ValuationModifier.Code" />
	<w:GridColumn ID="gcMultiplier" runat="server" Title="Multiplier" Bind="ValuationSetup.Multiplier" />
</w:Grid>
