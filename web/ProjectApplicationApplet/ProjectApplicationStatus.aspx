<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjectApplicationStatus" %>
<!DOCTYPE html>
<html>
<head>
	<title>Project Application Status</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmApplicationStatus" runat="server">
		<w:NavigationBar ID="nbApplicationStatus" runat="server" Title="Project Application Status">
			<w:Button ID="btClose" runat="server" Text="Close" Event="OnAPStatusClose" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Application">
			<div><w:TextButton ID="tbBeginMsg" runat="server" /> <w:TextButton ID="tbZoomMsg" runat="server" /> <w:TextButton ID="tbEndMsg" runat="server" /></div>
			<w:EditBox ID="ebApNumber" runat="server" Title="A/P #" Bind="ProjectApplication.ApplicationNumber" ReadOnly="true" />
			<w:EditBox ID="ebStatus" runat="server" Title="Status" Bind="ProjectApplication.ProjectApplicationStatus.Code" ReadOnly="true" />
			<w:EditBox ID="ebProcessState" runat="server" Title="Milestone" Bind="ProjectApplication.ProcessState.Code" ReadOnly="true" />
			<w:HTMLComments ID="HTMLProcessStateComments" runat="server" Title="About the milestone" Bind="ProjectApplication.ProcessState.Comments" ReadOnly="true" />
			<w:Button ID="btCheckStatus" runat="server" Text="Check Status" Event="OnCheckStatus" />
		</w:GroupBox>
	</form>
</body>
</html>
