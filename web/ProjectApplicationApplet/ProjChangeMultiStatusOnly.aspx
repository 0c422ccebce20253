<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjChangeMultiStatusOnly" %>
<!DOCTYPE html>
<html>
<head>
	<title>Change Application Status/Milestone</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmChangeMultiStatusOnly" runat="server">
		<w:NavigationBar ID="NBBldgChangeMultiStatusOnly" runat="server" Title="Change Application Status">
			<w:Button ID="btSave" runat="server" Text="Save" Event="OnChangeStateStatusSave" />
			<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnChangeStateStatusCancel" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Status of the selected applications">
			<asp:Label ID="Label1" runat="server" Text="The applications are of different types: only their status is changed." />
			<w:DropDownBox ID="ddbApplicationState" runat="server" Title="Status" Bind="ProjectApplication.ProjectApplicationStatus.Code" />
		</w:GroupBox>
		<w:GroupBox ID="GroupBox2" runat="server" Title="Comments">
			<w:HTMLComments ID="HTMLStatusLogComments" runat="server" Bind="StatusLog.Comments" />
		</w:GroupBox>
	</form>
</body>
</html>
