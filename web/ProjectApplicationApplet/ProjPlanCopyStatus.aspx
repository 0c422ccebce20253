<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjPlanCopyStatus" %>
<!DOCTYPE html>
<html>
<head>
	<title>Plan Copy Status</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmPlanCopyStatus" runat="server">
		<w:NavigationBar ID="nbPlanCopyEdit" runat="server" Title="Plan Copy Status">
			<w:Button ID="button1" runat="server" Text="Close" Event="OnClosePlanCopy" />
		</w:NavigationBar>
		<w:GroupBox ID="PageGroupBox" runat="server">
			<w:Grid ID="gPlanCopy" runat="server" Title="Plan copies" Bind="PlanCopies" KeyBind="PlanCopyKey" AddEvent="OnAddPlanCopy" DeleteEvent="OnDeletePlanCopy">
				<w:GridColumn ID="gcPlanCopyKey" runat="server" Bind="PlanCopyKey" Hidden="true" />
				<w:GridColumn ID="gcCopyNo" runat="server" Title="Copy" Bind="CopyNumber" />
				<w:GridColumn ID="gcPlanCopyId" runat="server" Title="Copy ID" Bind="CopyId" />
				<w:GridColumn ID="gcVersion" runat="server" Title="Version" Bind="Version" />
				<w:GridColumn ID="gcCopyType" runat="server" Title="Type" Bind="PlanCopyType.Code" />
				<w:GridColumn ID="gcStatus" runat="server" Title="Status" Bind="CopyStatusDescription" />
				<w:GridColumn ID="gcStatusDate" runat="server" Title="Status date" Bind="CopyStatusDateTime" />
				<w:GridColumn ID="gcLocation" runat="server" Title="Location" Bind="CurrentLocation.Code" />
				<w:GridColumn ID="gcLocationDate" runat="server" Title="Location date" Bind="CurrentLocationDateTime" />
				<w:GridColumn ID="gcLogHistory" runat="server" Title="Log" Event="OnLogHistory" />
			</w:Grid>
		</w:GroupBox>
	</form>
</body>
</html>
