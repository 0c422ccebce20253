<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjSupervisorOverride" %>
<!DOCTYPE html>
<html>
<head>
	<title>Supervisor Override</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmSupervisorOverride" runat="server">
		<w:NavigationBar ID="nbSupervisorOverride" runat="server" Title="Supervisor Override">
			<w:Button ID="btSave" runat="server" Text="Save" Event="OnSupervisorOverrideSave" />
			<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnCloseWindow" />
		</w:NavigationBar>
		<w:GroupBox ID="gbApplication" runat="server" Title="Application">
			<w:EditBox ID="ebAppNo" runat="server" Title="A/P #" Bind="ProjectApplication.ApplicationNumber" ReadOnly="true" />
			<w:EditBox ID="ebStatus" runat="server" Title="Status" Bind="ProjectApplication.ProjectApplicationStatus.Code" ReadOnly="true" />
		</w:GroupBox>
		<w:GroupBox ID="gbMilestones" runat="server" Title="Milestone">
			<w:EditBox ID="ebMilestoneFrom" runat="server" Title="From" Bind="SupervisorApproval.MilestoneFrom.Code" ReadOnly="true" />
			<w:EditBox ID="ebMilestoneTo" runat="server" Title="To" Bind="SupervisorApproval.MilestoneTo.Code" ReadOnly="true" />
		</w:GroupBox>
		<w:GroupBox ID="gbSupervisor" runat="server" Title="Supervisor">
			<w:EditBox ID="ebUserName" runat="server" Title="User name" Bind="SupervisorApproval.Supervisor.UserName" />
			<w:EditBox ID="ebPassword" runat="server" Title="Password" Password="true" />
		</w:GroupBox>
	</form>
</body>
</html>
