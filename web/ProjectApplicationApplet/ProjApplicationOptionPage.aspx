<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjApplicationOptionPage" %>
<script runat="server">
	// The read-only view of an option (ProjApplicationOptionViewerApplet, an info viewer) has no
	// Save, Previous or Next.
	protected override void OnPreRender(EventArgs e)
	{
		SaveButton.Visible = PreviousButton.Visible = NextButton.Visible = !(AppletInstance is Welririx.UI.Web.InfoViewerApplet);
		base.OnPreRender(e);
	}
</script>
<!DOCTYPE html>
<html>
<head>
	<title>Model Option</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmOption" runat="server">
		<w:NavigationBar ID="nbProjApplOptPgViewer" runat="server" Title="Model Option">
			<w:Button ID="PreviousButton" runat="server" Text="Previous" Event="OptionPreviousButtonClicked" />
			<w:Button ID="NextButton" runat="server" Text="Next" Event="OptionNextButtonClicked" />
			<w:Button ID="SaveButton" runat="server" Text="Save" Event="SaveOptionData" PredefinedType="Save" />
			<w:Button ID="CloseButton" runat="server" Text="Close" Event="OnCloseWindow" />
		</w:NavigationBar>
		<w:GroupBox ID="gbModel" runat="server" Title="Option">
			<w:EditBox ID="ModelTitleEditBox" runat="server" Title="Option" Required="true" Bind="Option.ModelTitle" />
			<w:EditBox ID="ebBaseModel" runat="server" Title="Model" ReadOnly="true" Bind="Option.BaseModel.ModelTitle" />
		</w:GroupBox>
		<w:GroupBox ID="CharacteristicsGroupBox" runat="server" Title="Characteristics">
			<w:EditBox ID="CharacteristicGroupEditBox" runat="server" Title="Characteristic group" ReadOnly="true" Bind="Option.ProjectApplication.ModelCharacteristicGroup.Code" />
			<w:EditBox ID="CharacteristicGroupDescriptionEditBox" runat="server" Title="Description" ReadOnly="true" Bind="Option.ProjectApplication.ModelCharacteristicGroup.Description" />
			<w:Grid ID="OptCharacteristicsGrid" runat="server" Title="Characteristics" Bind="Option.ProjectModelCharacteristics" KeyBind="ProjectModelCharacteristicKey">
				<w:GridColumn ID="projectModelCharacteristicKeyColumn" runat="server" Bind="ProjectModelCharacteristicKey" Hidden="true" />
				<w:GridColumn ID="characteristicColumn" runat="server" Title="Characteristic" Bind="ModelCharacteristicType.Description" />
				<w:GridColumn ID="valueColumn" runat="server" Title="Value" Bind="Value" Editable="true" />
			</w:Grid>
		</w:GroupBox>
		<w:GroupBox ID="CommentsGroupBox" runat="server" Title="Comments">
			<w:HTMLComments ID="HTMLComments" runat="server" Bind="Option.Comments" />
		</w:GroupBox>
	</form>
</body>
</html>
