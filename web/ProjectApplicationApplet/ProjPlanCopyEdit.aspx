<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjPlanCopyEdit" %>
<script runat="server">
	// The copies of a new application (the start's) are not stored yet: they are told apart by their number.
	protected override void OnInit(EventArgs e)
	{
		if (!(AppletInstance is Welririx.CDR.Project.ProjPlanCopyEditApplet)) gPlanCopy.KeyBind = "CommonPlanCopy.CopyNumber";
		base.OnInit(e);
	}
</script>
<!DOCTYPE html>
<html>
<head>
	<title>Edit Plan Copy Information</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmPlanCopyEdit" runat="server">
		<w:NavigationBar ID="nbPlanCopyEdit" runat="server" Title="Edit Plan Copy Information">
			<w:Button ID="button1" runat="server" Text="Save" Event="OnSavePlanCopy" />
			<w:Button ID="button2" runat="server" Text="Save and Close" Event="OnSavePlanCopyClose" />
			<w:Button ID="button3" runat="server" Text="Close" Event="OnClosePlanCopy" />
		</w:NavigationBar>
		<w:GroupBox ID="PageGroupBox" runat="server">
			<w:Grid ID="gPlanCopy" runat="server" Title="Plan Copies" Bind="PlanCopies" KeyBind="PlanCopyKey" OpenEvent="OnSelectGrid">
				<w:GridColumn ID="gcCopyNo" runat="server" Title="Copy" Bind="CommonPlanCopy.CopyNumber" />
				<w:GridColumn ID="gcPlanCopyId" runat="server" Title="Copy ID" Bind="CommonPlanCopy.CopyId" />
				<w:GridColumn ID="gcVersion" runat="server" Title="Version" Bind="CommonPlanCopy.Version" />
				<w:GridColumn ID="gcCopyType" runat="server" Title="Type" Bind="CommonPlanCopy.PlanCopyType.Code" />
				<w:GridColumn ID="gcLocation" runat="server" Title="Location" Bind="CommonPlanCopy.CurrentLocation.Code" />
				<w:GridColumn ID="gcLocationDate" runat="server" Title="Location Date" Bind="CommonPlanCopy.CurrentLocationDateTime" />
				<w:GridColumn ID="gcStatus" runat="server" Title="Status" Bind="CopyStatusDescription" />
				<w:GridColumn ID="gcPlanCopyKey" runat="server" Bind="PlanCopyKey" Hidden="true" />
			</w:Grid>
		</w:GroupBox>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Apply to the selected copies">
			<w:EditBox ID="ebCopyNo" runat="server" Title="Copy" />
			<w:CheckBox ID="cbCopyId" runat="server" Text="" />
			<w:EditBox ID="ebCopyId" runat="server" Title="Copy ID" Bind="PlanCopy.CommonPlanCopy.CopyId" />
			<w:CheckBox ID="cbVersion" runat="server" Text="" />
			<w:EditBox ID="ebVersion" runat="server" Title="Version" Bind="PlanCopy.CommonPlanCopy.Version" />
			<w:CheckBox ID="cbType" runat="server" Text="" />
			<w:EditBox ID="ebType" runat="server" Title="Type" Bind="PlanCopy.CommonPlanCopy.PlanCopyType.Code" />
		</w:GroupBox>
		<w:GroupBox ID="Groupbox2" runat="server" Title="Location">
			<w:CheckBox ID="cbLocation" runat="server" Text="" />
			<w:EditBox ID="ebLocation" runat="server" Title="Location" Bind="PlanCopy.CommonPlanCopy.CurrentLocation.Code" />
			<w:EditBox ID="ebLocationDate" runat="server" Title="Location Date" Bind="PlanCopy.CommonPlanCopy.CurrentLocationDateTime" DataType="Date" />
			<w:CheckBox ID="cbStatus" runat="server" Text="" />
			<w:DropDownBox ID="ddbCopyStatus" runat="server" Title="Status">
				<w:DropDownItem ID="ddiCheckedIn" runat="server" Text="Checked in" Value="CheckedIn" />
				<w:DropDownItem ID="ddiReviewer" runat="server" Text="Checked out to a reviewer" Value="ReviewerCheckedOut" />
				<w:DropDownItem ID="ddiApplicant" runat="server" Text="Checked out to the applicant" Value="ApplicantCheckedOut" />
				<w:DropDownItem ID="ddiOutsource" runat="server" Text="Checked out to an outside agency" Value="OutsideExecutingCheckedOut" />
			</w:DropDownBox>
		</w:GroupBox>
	</form>
</body>
</html>
