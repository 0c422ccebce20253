<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjValuation" %>
<!DOCTYPE html>
<html>
<head>
	<title>Valuation</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmValuation" runat="server">
		<w:NavigationBar ID="NBProjValuation" runat="server" Title="Valuation">
			<w:Button ID="btSave" runat="server" Text="Save" Event="OnValuationSave" />
			<w:Button ID="btClose" runat="server" Text="Close" Event="OnCloseValuation" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Valuation">
			<w:EditBox ID="EBUseGroup" runat="server" Title="Use group" Required="true" Bind="Valuation.ValuationSetup.UseGroup.Code" PopupEvent="OnValuationSetupPopup" ChangeEvent="OnValuationSetupChange" />
			<w:EditBox ID="EBConstructionType" runat="server" Title="Construction type" Required="true" Bind="Valuation.ValuationSetup.ConstructionType.Code" ChangeEvent="OnValuationSetupChange" />
			<w:EditBox ID="EBModifier" runat="server" Title="Modifier" Required="true" Bind="Valuation.ValuationSetup.ValuationModifier.Code" ChangeEvent="OnValuationSetupChange" />
			<w:EditBox ID="ebDescription" runat="server" Title="Set-up" ReadOnly="true" Bind="Valuation.ValuationSetup.Description" />
			<w:EditBox ID="EBMultiplier" runat="server" Title="Multiplier" ReadOnly="true" Bind="Valuation.Multiplier" />
			<w:EditBox ID="EBBuildingArea" runat="server" Title="Building area" Required="true" Bind="Valuation.BuildingArea" ChangeEvent="OnAreaChange" />
			<w:EditBox ID="EBCalculatedValuation" runat="server" Title="Valuation" ReadOnly="true" Bind="Valuation.CalculatedValuation" />
			<w:HTMLComments ID="HTMLComments1" runat="server" Title="Comments" Bind="Valuation.Comments" />
		</w:GroupBox>
		<w:GroupBox ID="GroupBox5" runat="server" Title="Application">
			<w:EditBox ID="EBProjectArea" runat="server" Title="Building area" ReadOnly="true" Bind="ProjectApplication.BuildingArea" />
			<w:EditBox ID="ebActualValuation" runat="server" Title="Valuation" ReadOnly="true" Bind="ProjectApplication.CalculatedValuation" />
		</w:GroupBox>
	</form>
</body>
</html>
