<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjApplicationDetailLog" %>
<!DOCTYPE html>
<html>
<head>
	<title>Application Detail Log</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmDetailLog" runat="server">
		<w:NavigationBar ID="nbDetail" runat="server" Title="Application Detail Log">
			<w:Button ID="btClose" runat="server" Text="Close" Event="OnCloseWindow" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Detail">
			<w:EditBox ID="ebDescription" runat="server" Title="Detail" ReadOnly="true" Bind="Detail.ApplicationDetailType.Description" />
		</w:GroupBox>
		<w:Grid ID="gDetailsLog" runat="server" Title="Log" Bind="DetailLog" KeyBind="ApplicationDetailLogKey">
			<w:GridColumn ID="gridColumn1" runat="server" Title="When" Bind="LogDateTime" />
			<w:GridColumn ID="gridColumn2" runat="server" Title="By" Bind="UserName" />
			<w:GridColumn ID="gridColumn3" runat="server" Title="What" Bind="Description" />
		</w:Grid>
	</form>
</body>
</html>
