<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head>
	<title>Event Log</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmEventLog" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Event Log">
			<w:Button ID="btSave" runat="server" Text="Save" Event="OnClickSaveEventLog" />
			<w:Button ID="btClose" runat="server" Text="Close" Event="CloseModalView" />
		</w:NavigationBar>
		<w:GroupBox ID="gbEventLog" runat="server" Title="Event">
			<w:EditBox ID="ebLogDate" runat="server" Title="Date" Bind="EventLog.LogDateTime" DataType="Date" />
			<w:EditBox ID="ebEventType" runat="server" Title="Event" Bind="EventLog.EventType" />
			<w:HTMLComments ID="htmlcComments" runat="server" Title="Comments" Bind="EventLog.Comments" />
		</w:GroupBox>
	</form>
</body>
</html>
