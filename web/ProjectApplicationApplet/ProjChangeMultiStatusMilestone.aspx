<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjChangeMultiStatusMilestone" %>
<!DOCTYPE html>
<html>
<head>
	<title>Change Application Status/Milestone</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmChangeMultiStatusMilestone" runat="server">
		<w:NavigationBar ID="NBBldgChangeMultiStatusMilestone" runat="server" Title="Change Application Status/Milestone">
			<w:Button ID="btSave" runat="server" Text="Save" Event="OnChangeStateStatusSave" />
			<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnChangeStateStatusCancel" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Status and milestone of the selected applications">
			<w:EditBox ID="ebProcessStatus" runat="server" Title="Milestone" Bind="ProjectApplication.ProcessState.Code" PopupEvent="ProcessStatePopup" ChangeEvent="OnProcessStateTextChanged" />
			<w:EditBox ID="ebApplicationStatus" runat="server" Title="Status" Bind="ProjectApplication.ProjectApplicationStatus.Code" PopupEvent="OnRuleStatusSearch" />
			<w:DropDownBox ID="ddbApplicationState" runat="server" Title="Status codes" Visible="false" />
		</w:GroupBox>
		<w:GroupBox ID="GroupBox2" runat="server" Title="Comments">
			<w:HTMLComments ID="HTMLStatusLogComments" runat="server" Bind="StatusLog.Comments" />
		</w:GroupBox>
	</form>
</body>
</html>
