<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjApplicationViewerDetail" %>
<!DOCTYPE html>
<html>
<head>
	<title>Application Detail</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmDetail" runat="server">
		<w:NavigationBar ID="nbDetail" runat="server" Title="Application Detail">
			<w:Button ID="btSaveOnNav" runat="server" Text="Save" Event="OnSave" />
			<w:Button ID="btnSaveClose" runat="server" Text="Save and Close" Event="OnClickSaveAndClose" />
			<w:Button ID="btClose" runat="server" Text="Close" Event="OnClose" />
			<w:Button ID="btLog" runat="server" Text="Log" Event="OnOpenApplet" Argument="Welririx.CDR.Project.ProjApplicationDetailLogApplet|ApplicationDetail.ApplicationDetailKey" />
		</w:NavigationBar>
		<w:TabPane ID="tpViewerDetail" runat="server">
			<w:TabPage ID="tbDetail" runat="server" Title="Detail" Method="Rule_swpDetails" />
			<w:TabPage ID="tbComment" runat="server" Title="Comments" Method="Rule_swpComments" />
		</w:TabPane>
	</form>
</body>
</html>
