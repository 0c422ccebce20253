<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjApplicationModelPage" %>
<!DOCTYPE html>
<html>
<head>
	<title>Model</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmModel" runat="server">
		<w:NavigationBar ID="nbProjApplModelViewer" runat="server" Title="Model">
			<w:Button ID="btnPrev" runat="server" Text="Previous" Event="ModelPreviousButtonClicked" />
			<w:Button ID="btnNext" runat="server" Text="Next" Event="ModelNextButtonClicked" />
			<w:Button ID="btnSave" runat="server" Text="Save" Event="SaveData" PredefinedType="Save" />
			<w:Button ID="btnClose" runat="server" Text="Close" Event="ModelCloseButtonClicked" />
		</w:NavigationBar>
		<w:GroupBox ID="gbModel" runat="server" Title="Model">
			<w:EditBox ID="ModelTitleEditBox" runat="server" Title="Model" Required="true" Bind="ProjectModel.ModelTitle" />
		</w:GroupBox>
		<w:GroupBox ID="CharacteristicsGroupBox" runat="server" Title="Characteristics">
			<w:EditBox ID="CharacteristicGroupEditBox" runat="server" Title="Characteristic group" ReadOnly="true" Bind="ProjectModel.ProjectApplication.ModelCharacteristicGroup.Code" />
			<w:EditBox ID="CharacteristicGroupDescriptionEditBox" runat="server" Title="Description" ReadOnly="true" Bind="ProjectModel.ProjectApplication.ModelCharacteristicGroup.Description" />
			<w:Grid ID="CharacteristicsGrid" runat="server" Title="Characteristics" Bind="ProjectModel.ProjectModelCharacteristics" KeyBind="ProjectModelCharacteristicKey">
				<w:GridColumn ID="projectModelCharacteristicKeyColumn" runat="server" Bind="ProjectModelCharacteristicKey" Hidden="true" />
				<w:GridColumn ID="characteristicColumn" runat="server" Title="Characteristic" Bind="ModelCharacteristicType.Description" />
				<w:GridColumn ID="valueColumn" runat="server" Title="Value" Bind="Value" Editable="true" />
			</w:Grid>
		</w:GroupBox>
		<w:GroupBox ID="CommentsGroupBox" runat="server" Title="Comments">
			<w:HTMLComments ID="HTMLComments" runat="server" Bind="ProjectModel.Comments" />
		</w:GroupBox>
		<w:GroupBox ID="OptionsGroupBox" runat="server" Title="Options">
			<w:Grid ID="OptionsGrid" runat="server" Title="Options" Bind="ProjectModel.Options" KeyBind="ProjectModelKey" AddEvent="OnNewOption" ChangeEvent="OnEditOption" DeleteEvent="OnDeleteOption" InfoViewer="Welririx.CDR.Project.ProjApplicationOptionViewerApplet" OpenEvent="OnOpenInfoViewer">
				<w:GridColumn ID="optionModelNumberColumn" runat="server" Title="Option #" Bind="ProjectModelKey" />
				<w:GridColumn ID="optionModelTitleColumn" runat="server" Title="Option" Bind="ModelTitle" />
				<w:GridColumn ID="optionCommentsColumn" runat="server" Title="Comments" Bind="Comments" />
			</w:Grid>
		</w:GroupBox>
	</form>
</body>
</html>
