<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head>
	<title>Application Details</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmDetailType" runat="server">
		<w:NavigationBar ID="nbDetail" runat="server" Title="Application Details">
			<w:Button ID="btSave" runat="server" Text="Save" Event="OnSaveDetailType" PredefinedType="Save" />
			<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnRecordResultCancel" />
		</w:NavigationBar>
		<w:GroupBox ID="gbDetailType" runat="server" Title="Detail">
			<w:EditBox ID="ebDescription" runat="server" Title="Detail" Required="true" Bind="DetailType.Description" />
			<w:EditBox ID="ebClassName" runat="server" Title="Page extension class" Bind="DetailType.ClassName" />
			<w:EditBox ID="ebDisplayOrder" runat="server" Title="Order" Bind="DetailType.DisplayOrder" />
			<w:CheckBox ID="cbShownInStart" runat="server" Text="Asked when an application is started" Bind="DetailType.IsShownInStartApplication" />
			<w:CheckBox ID="cbEffective" runat="server" Text="Effective" Bind="DetailType.IsEffective" />
			<w:EditBox ID="ebConditionFormula" runat="server" Title="Added when" ReadOnly="true" Bind="DetailType.AddOnConditionFormula.MethodName" PopupEvent="OnDetailConditionFormulaPopup" />
		</w:GroupBox>
	</form>
</body>
</html>
