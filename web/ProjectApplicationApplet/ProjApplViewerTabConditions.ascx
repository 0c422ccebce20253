<%@ Control Language="C#" %>
<w:Grid ID="gConditions" runat="server" Title="Conditions" Bind="ProjectApplication.Conditions" KeyBind="ConditionKey" AddEvent="OnConditionAdd" ChangeEvent="OnConditionChange" DeleteEvent="OnConditionDelete">
	<w:GridColumn ID="gcCondType" runat="server" Title="Condition" Bind="ConditionType.Code" />
	<w:GridColumn ID="gcCondTypeDesc" runat="server" Title="Description" Bind="ConditionType.Description" />
	<w:GridColumn ID="gcApprovalCode" runat="server" Title="Approval" Bind="ApprovalCode.Code" />
	<w:GridColumn ID="gcAppliedDate" runat="server" Title="Applied" Bind="AppliedDateTime" />
	<w:GridColumn ID="gcAppliedBy" runat="server" Title="Applied by" Bind="AppliedBy.Name" />
	<w:GridColumn ID="gcApproved" runat="server" Title="Approved" Bind="IsApproved" />
	<w:GridColumn ID="gcApprovedBy" runat="server" Title="Approved by" Bind="ApprovedBy.Name" />
	<w:GridColumn ID="gcAssignedTo" runat="server" Title="Assigned to" Bind="AssignedTo.Name" />
	<w:GridColumn ID="gcCondComments" runat="server" Title="Comments" Bind="Comments" />
</w:Grid>
<w:Label ID="lbApprove" runat="server" Text="Approve selected conditions" InfoViewer="OnMultiCondApprv" />
<w:Grid ID="gPlanConds" runat="server" Title="Planning Conditions" Bind="ProjectApplication.PlanningConditions" KeyBind="PlanningConditionKey" AddEvent="OnPlanCondAdd" ChangeEvent="OnPlanCondUpdate" DeleteEvent="OnPlanCondDelete">
	<w:GridColumn ID="gcKey" runat="server" Bind="PlanningConditionKey" Hidden="true" />
	<w:GridColumn ID="gcPlanApp" runat="server" Title="Planning A/P" Bind="PlanningApplication.ApplicationNumber" />
	<w:GridColumn ID="gcPlanCondStatus" runat="server" Title="Status" Bind="Status.Code" />
	<w:GridColumn ID="gcPlanCondText" runat="server" Title="Condition" Bind="ConditionText" />
</w:Grid>
<w:Label ID="lbPlCondStatus" runat="server" Text="Change status of selected planning conditions" />
