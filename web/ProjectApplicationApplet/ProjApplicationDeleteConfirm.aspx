<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjApplicationDeleteConfirm" %>
<!DOCTYPE html>
<html>
<head>
	<title>Project Application Delete Confirm</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmDeleteConfirm" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Project Application Delete Confirm" />
		<w:GroupBox ID="GroupBox1" runat="server">
			<w:TextButton ID="tbProjDeleteConfirm" runat="server" Text="Delete this application?" Event="OnDeleteConfirmOK" />
			<w:Button ID="btOK" runat="server" Text="OK" Event="OnDeleteConfirmOK" />
			<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnDeleteConfirmCancel" />
		</w:GroupBox>
	</form>
</body>
</html>
