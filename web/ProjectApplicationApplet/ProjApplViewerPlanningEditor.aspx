<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjApplViewerPlanningEditor" %>
<!DOCTYPE html>
<html>
<head>
	<title>Associated Planning Application</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmPlanning" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Associated Planning Application">
			<w:Button ID="button1" runat="server" Text="Save" Event="OnPlanningAppSave" />
			<w:Button ID="button2" runat="server" Text="Close" Event="OnPlanAppClosed" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Planning application">
			<w:EditBox ID="ebAppNo" runat="server" Title="A/P #" Bind="PlanningProjectApplication.PlanningApplication.ApplicationNumber" PopupEvent="PlanningApplicationsPopup" />
		</w:GroupBox>
	</form>
</body>
</html>
