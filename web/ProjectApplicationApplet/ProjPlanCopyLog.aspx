<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head>
	<title>Plan Copy Log</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmPlanCopyLog" runat="server">
		<w:NavigationBar ID="nbPlanCopyLog" runat="server" Title="Plan Copy Log">
			<w:Button ID="btClose" runat="server" Text="Close" Event="OnClosePlanCopyLog" />
		</w:NavigationBar>
		<w:GroupBox ID="gbPlanCopy" runat="server" Title="Plan copy">
			<w:EditBox ID="ebCopyNo" runat="server" Title="Copy" ReadOnly="true" Bind="PlanCopy.CopyNumber" />
			<w:EditBox ID="ebCopyId" runat="server" Title="Copy ID" ReadOnly="true" Bind="PlanCopy.CopyId" />
			<w:EditBox ID="ebVersion" runat="server" Title="Version" ReadOnly="true" Bind="PlanCopy.Version" />
		</w:GroupBox>
		<w:Grid ID="gPlanCopyLog" runat="server" Title="Log" Bind="PlanCopyLogs" KeyBind="PlanCopyLogKey">
			<w:GridColumn ID="gcLogDate" runat="server" Title="When" Bind="LogDateTime" />
			<w:GridColumn ID="gcAction" runat="server" Title="What" Bind="Action" />
			<w:GridColumn ID="gcStatus" runat="server" Title="Status" Bind="CopyStatusDescription" />
			<w:GridColumn ID="gcStatusDate" runat="server" Title="Status date" Bind="CopyStatusDateTime" />
			<w:GridColumn ID="gcLocation" runat="server" Title="Location" Bind="Location.Code" />
			<w:GridColumn ID="gcComments" runat="server" Title="Comments" Bind="Comments" />
			<w:GridColumn ID="gcUser" runat="server" Title="By" Bind="UserName" />
		</w:Grid>
	</form>
</body>
</html>
