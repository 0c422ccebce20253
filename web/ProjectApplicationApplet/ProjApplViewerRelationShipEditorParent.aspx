<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjApplViewerRelationShipEditorParent" %>
<!DOCTYPE html>
<html>
<head>
	<title>Parent Relationship</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmRelationship" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Parent Relationship">
			<w:Button ID="button1" runat="server" Text="Save" Event="OnParentChildSave" Argument="Parent" />
			<w:Button ID="button2" runat="server" Text="Close" Event="OnRelationClose" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Parent application">
			<w:EditBox ID="ebAppNo" runat="server" Title="A/P #" Bind="ParentChildRelationship.ParentApplication.ApplicationNumber" PopupEvent="ProjApplicationsPopupWithoutExpired" />
		</w:GroupBox>
		<w:GroupBox ID="GroupBox2" runat="server" Title="Comments">
			<w:HTMLComments ID="HTMLComments1" runat="server" Bind="ParentChildRelationship.Comments" />
		</w:GroupBox>
	</form>
</body>
</html>
