<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjStdOperatingProcedures" %>
<!DOCTYPE html>
<html>
<head>
	<title>Project Application Summary</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmStdOperatingProcedures" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Standard Operating Procedure">
			<w:Button ID="btClose" runat="server" Text="Close" Event="OnClosePlanCopy" />
		</w:NavigationBar>
		<w:SubProcessBox ID="spbStdOpProc" runat="server" Title="Procedure" />
	</form>
</body>
</html>
