<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjCheckApplicationStatus" %>
<!DOCTYPE html>
<html>
<head>
	<title>Check Application Status</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmCheckApplStatus" runat="server">
		<w:NavigationBar ID="nbProjCheckApplStatus" runat="server" Title="Check Application Status">
			<w:Button ID="btRefresh" runat="server" Text="Refresh" Event="OnShowAllChecked" />
			<w:Button ID="btClose" runat="server" Text="Close" Event="OnCloseWindow" />
		</w:NavigationBar>
		<w:GroupBox ID="gbApInfo" runat="server" Title="Application">
			<w:EditBox ID="ebAPNo" runat="server" Title="A/P #" Bind="ProjectApplication.ApplicationNumber" ReadOnly="true" PopupEvent="OnApplicationNumberZoom" />
			<w:EditBox ID="ebApplicationType" runat="server" Title="Application type" Bind="ProjectApplication.ApplicationType.ApplicationType" ReadOnly="true" />
			<w:EditBox ID="ebApplTypeDesc" runat="server" Title="Description" Bind="ProjectApplication.ApplicationType.Description" ReadOnly="true" />
			<w:EditBox ID="ebStatus" runat="server" Title="Status" Bind="ProjectApplication.ProjectApplicationStatus.Code" ReadOnly="true" />
			<w:EditBox ID="ebProcessState" runat="server" Title="Milestone" Bind="ProjectApplication.ProcessState.Code" ReadOnly="true" />
			<w:HTMLComments ID="hcComments" runat="server" Title="About the milestone" Bind="ProjectApplication.ProcessState.Comments" ReadOnly="true" />
		</w:GroupBox>
		<w:CheckBox ID="cbShowAll" runat="server" Text="Show all (also the checks passed)" />
		<w:UserControlContainer ID="uccStatusGrids" runat="server" />
	</form>
</body>
</html>
