<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjChangeCharacteristicGroupPage" %>
<!DOCTYPE html>
<html>
<head>
	<title>Change Model Characteristic Group</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmProjChangeCharacteristicGroup" runat="server">
		<w:NavigationBar ID="NavigationBar" runat="server" Title="Change Model Characteristic Group">
			<w:Button ID="SaveButton" runat="server" Text="Save" Event="SaveData" />
			<w:Button ID="CloseButton" runat="server" Text="Close" Event="OnCloseWindow" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server">
			<w:EditBox ID="CharacteristicGroupEditBox" runat="server" Title="Characteristic group" Bind="ProjectApplication.ModelCharacteristicGroup.Code" />
			<w:Label ID="ErrorMessageLabel" runat="server" CssClass="error" />
		</w:GroupBox>
	</form>
</body>
</html>
