<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjApplViewerRelationShipEditor" %>
<!DOCTYPE html>
<html>
<head>
	<title>Child Relationship</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmRelationship" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Child Relationship">
			<w:Button ID="button1" runat="server" Text="Save" Event="OnParentChildSave" Argument="Child" />
			<w:Button ID="button2" runat="server" Text="Close" Event="OnRelationClose" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Child application">
			<w:EditBox ID="ebAppNo" runat="server" Title="A/P #" Bind="ParentChildRelationship.ChildApplication.ApplicationNumber" PopupEvent="ProjApplicationsPopup" />
		</w:GroupBox>
		<w:GroupBox ID="GroupBox2" runat="server" Title="Comments">
			<w:HTMLComments ID="HTMLComments1" runat="server" Bind="ParentChildRelationship.Comments" />
		</w:GroupBox>
	</form>
</body>
</html>
