<%@ Page Language="C#" Inherits="Welririx.UI.Web.MainPage" %>
<!DOCTYPE html>
<html>
<head>
	<title>Project Applications</title>
	<link rel="stylesheet" href="style.css" />
</head>
<body>
	<div class="header">Project Applications <span class="user">Signed in: <asp:Literal ID="ltUser" runat="server" /></span></div>
	<asp:Literal ID="ltMessage" runat="server" />
	<h2>Processes</h2>
	<ul class="processes">
		<li><a href="Default.aspx?start=Welririx.CDR.Project.SearchProjApplicationsApplet">Search project applications</a></li>
		<li><a href="Default.aspx?start=Welririx.CDR.Project.ProjectApplet">Start a new project application</a></li>
		<li><a href="Default.aspx?start=Welririx.CDR.Project.ProjBulkAddApplet">Bulk add applications to a group</a></li>
		<li><a href="Default.aspx?start=Welririx.CDR.Project.ProjBulkStateChangeSearchApplet">Bulk state change</a></li>
		<li><a href="Default.aspx?start=Welririx.CDR.Project.ProjApplicationViewerApplet">Application information viewer</a></li>
	</ul>
</body>
</html>
