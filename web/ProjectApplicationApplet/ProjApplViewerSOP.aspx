<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjApplViewerSOP" %>
<!DOCTYPE html>
<html>
<head>
	<title>Standard Operating Procedure</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmSOP" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Standard Operating Procedure">
			<w:Button ID="btClose" runat="server" Text="Close" Event="CloseModalView" />
		</w:NavigationBar>
		<w:SubProcessBox ID="spbStdOpProc" runat="server" />
	</form>
</body>
</html>
