<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjGroupPlanCopyConditions" %>
<!DOCTYPE html>
<html>
<head>
	<title>Copy Planning Conditions</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmGroupPlanCopyConditions" runat="server">
		<w:NavigationBar ID="nbProjWorkBenchEdit" runat="server" Title="Copy Planning Conditions">
			<w:Button ID="btnCopy" runat="server" Text="Copy" Event="OnCopyConditions" />
			<w:Button ID="btnClose" runat="server" Text="Close" Event="OnCopyConditionsClose" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Copy the selected planning conditions of">
			<w:EditBox ID="ebAppNo" runat="server" Title="A/P #" PopupEvent="ProjApplicationsPopup" ChangeEvent="OnApplicationChanged" />
		</w:GroupBox>
		<w:Grid ID="gPlanConds" runat="server" Title="Planning conditions" Bind="PlanningConditions" KeyBind="PlanningConditionKey">
			<w:GridColumn ID="gcKey" runat="server" Bind="PlanningConditionKey" Hidden="true" />
			<w:GridColumn ID="gcPlanApp" runat="server" Title="Planning A/P" Bind="PlanningApplication.ApplicationNumber" />
			<w:GridColumn ID="gcPlanCondStatus" runat="server" Title="Status" Bind="Status.Code" />
			<w:GridColumn ID="gcPlanCondText" runat="server" Title="Condition" Bind="ConditionText" />
		</w:Grid>
		<w:Grid ID="gApplications" runat="server" Title="To the applications" Bind="ProjectApplications" KeyBind="ProjectApplicationKey">
			<w:GridColumn ID="gcAPNo" runat="server" Title="A/P #" Bind="ApplicationNumber" />
			<w:GridColumn ID="gcApplicationType" runat="server" Title="Type" Bind="ApplicationType.ApplicationType" />
			<w:GridColumn ID="gcStatus" runat="server" Title="Status" Bind="ProjectApplicationStatus.Code" />
		</w:Grid>
	</form>
</body>
</html>
