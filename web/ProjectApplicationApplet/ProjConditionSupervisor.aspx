<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjConditionSupervisor" %>
<!DOCTYPE html>
<html>
<head>
	<title>Supervisor Approval</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmConditionSupervisor" runat="server">
		<w:NavigationBar ID="nbConditionSupervisor" runat="server" Title="Supervisor Approval">
			<w:Button ID="btApprove" runat="server" Text="Approve" Event="OnConditionSuperSave" />
			<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnConditionSuperClose" />
		</w:NavigationBar>
		<w:GroupBox ID="gbConditionSupervisor" runat="server" Title="The condition type needs a supervisor's approval">
			<w:EditBox ID="ebUserName" runat="server" Title="User name" Bind="SupervisorApproval.Supervisor.UserName" />
			<w:EditBox ID="ebPassword" runat="server" Title="Password" Password="true" />
		</w:GroupBox>
	</form>
</body>
</html>
