<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjApplicationAfterSave" %>
<!DOCTYPE html>
<html>
<head>
	<title>Project Application Saved</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<div class="header"><a href="../Default.aspx">Main page</a> &gt; Project application saved</div>
	<form id="frmAfterSave" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Project Application Saved">
			<w:Button ID="btNewApp" runat="server" Text="New Application" Event="NewApp" />
			<w:Button ID="btNewAppSameInfo" runat="server" Text="New Application with the Same Information" Event="NewAppSameInfo" />
			<w:Button ID="btClose" runat="server" Text="Close" Event="OnAfterSaveClose" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="The application was saved">
			<w:TextTemplate ID="ttTitle" runat="server">
				<w:Label ID="lbNumberTitle" runat="server" Text="Application number: " />
				<w:Label ID="lbNumber" runat="server" InfoViewer="OnApplicationInfoViewer" />
			</w:TextTemplate>
			<w:TextTemplate ID="TextTemplate1" runat="server">
				<w:Label ID="lbSaved" runat="server" Text="Click the number to view the application." />
			</w:TextTemplate>
			<w:TextTemplate ID="Texttemplate4" runat="server">
				<w:Label ID="lbView" runat="server" Text="View application" InfoViewer="OnApplicationInfoViewer" />
			</w:TextTemplate>
			<w:TextTemplate ID="Texttemplate3" runat="server">
				<w:Label ID="lbPayFees" runat="server" Text="Pay fees" InfoViewer="PayFee" />
			</w:TextTemplate>
			<w:TextTemplate ID="TextTemplate2" runat="server">
				<w:Label ID="lbCheckStatus" runat="server" Text="Check the status of the application:" />
			</w:TextTemplate>
			<w:Button ID="btCheckStatus" runat="server" Text="Check Status" Event="OnCheckApplicationStatus" />
		</w:GroupBox>
		<w:GroupBox ID="GroupBox2" runat="server" Title="Group">
			<w:TextTemplate ID="ttGroupAdd" runat="server">
				<w:Label ID="lbGroupAdd" runat="server" Text="Group Add" InfoViewer="OnGroupAdd" />
				<w:Label ID="lbGroupPending" runat="server" />
			</w:TextTemplate>
			<w:UserControlContainer ID="uccBulkAddApplications" runat="server" />
			<w:HTMLComments ID="HTMLComments1" runat="server" ReadOnly="true" />
		</w:GroupBox>
	</form>
</body>
</html>
