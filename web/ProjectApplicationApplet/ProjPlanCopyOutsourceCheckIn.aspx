<%@ Page Language="C#" Inherits="Welririx.CDR.ProjPlanCopyApplicantCheckIn" %>
<!DOCTYPE html>
<html>
<head>
	<title>Outsource Check In Plan Copy</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmPlanCopyOutsourceCheckIn" runat="server">
		<w:NavigationBar ID="nbPlanCopyEdit" runat="server" Title="Outsource Check In Plan Copy">
			<w:Button ID="button1" runat="server" Text="Save" Event="OnSavePlanCopy" />
			<w:Button ID="button2" runat="server" Text="Close" Event="OnClosePlanCopy" />
		</w:NavigationBar>
		<w:GroupBox ID="PageGroupBox" runat="server">
			<w:Grid ID="gPlanCopy" runat="server" Title="Checked out plan copies" Bind="PlanCopies" KeyBind="PlanCopyKey" OpenEvent="OnSelectGrid">
				<w:GridColumn ID="gcCopyNo" runat="server" Title="Copy" Bind="CopyNumber" />
				<w:GridColumn ID="gcPlanCopyId" runat="server" Title="Copy ID" Bind="CopyId" />
				<w:GridColumn ID="gcVersion" runat="server" Title="Version" Bind="Version" />
				<w:GridColumn ID="gcCopyType" runat="server" Title="Type" Bind="PlanCopyType.Code" />
				<w:GridColumn ID="gcStatus" runat="server" Title="Status" Bind="CopyStatusDescription" />
				<w:GridColumn ID="CurrentLocation" runat="server" Title="Location" Bind="CurrentLocation.Code" />
				<w:GridColumn ID="gcLocationDate" runat="server" Title="Location date" Bind="CurrentLocationDateTime" />
				<w:GridColumn ID="gcPlanCopyKey" runat="server" Bind="PlanCopyKey" Hidden="true" />
			</w:Grid>
		</w:GroupBox>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Apply to the selected copies">
			<w:EditBox ID="ebLocation" runat="server" Title="Location" Bind="PlanCopy.CurrentLocation.Code" />
			<w:EditBox ID="ebStatusDate" runat="server" Title="Status date" Bind="PlanCopy.CopyStatusDateTime" DataType="Date" Required="true" />
		</w:GroupBox>
		<w:GroupBox ID="gbComments" runat="server" Title="Comments">
			<w:HTMLComments ID="htmlComments" runat="server" />
		</w:GroupBox>
	</form>
</body>
</html>
