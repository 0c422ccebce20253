<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjBulkChangeState" %>
<!DOCTYPE html>
<html>
<head>
	<title>Change Application State</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmBulkChangeState" runat="server">
		<w:NavigationBar ID="nbProjBulkChangeState" runat="server" Title="Change Application State">
			<w:Button ID="button1" runat="server" Text="Save" Event="OnChangeStateSave" />
			<w:Button ID="button2" runat="server" Text="Close" Event="OnCloseWindow" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox3" runat="server" Title="New State">
			<asp:Label ID="Label1" runat="server" Text="Applications: " />
			<w:DropDownBox ID="ddbApplicationState" runat="server" Title="Application State" />
			<w:EditBox ID="ebStateReason" runat="server" Title="Reason" />
			<w:HTMLComments ID="HTMLStatusLogComments" runat="server" Title="Comments" />
		</w:GroupBox>
	</form>
</body>
</html>
