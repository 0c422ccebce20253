<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjApplViewerBuildingEditor" %>
<!DOCTYPE html>
<html>
<head>
	<title>Associated Building</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmBuilding" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Associated Building">
			<w:Button ID="button1" runat="server" Text="Save" Event="OnBuildingAppSave" />
			<w:Button ID="button2" runat="server" Text="Close" Event="CloseModalView" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Building application">
			<w:EditBox ID="ebAppNo" runat="server" Title="A/P #" Bind="ProjectBuildingApplication.BuildingApplication.ApplicationNumber" PopupEvent="BuildingApplicationsPopup" />
		</w:GroupBox>
		<w:GroupBox ID="GroupBox2" runat="server" Title="Comments">
			<w:HTMLComments ID="HTMLComments1" runat="server" Bind="ProjectBuildingApplication.Comments" />
		</w:GroupBox>
	</form>
</body>
</html>
