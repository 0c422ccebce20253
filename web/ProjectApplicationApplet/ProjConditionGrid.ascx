<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjConditionGrid" %>
<w:Grid ID="gConditions" runat="server" Title="Conditions" Bind="ProjectApplication.Conditions" KeyBind="ConditionKey" AddEvent="OnConditionAdd" ChangeEvent="OnConditionChange" DeleteEvent="OnConditionDelete" SingleSelect="true">
	<w:GridColumn ID="gcCondType" runat="server" Title="Condition" Bind="ConditionType.Code" />
	<w:GridColumn ID="gcCondTypeDesc" runat="server" Title="Description" Bind="ConditionType.Description" />
	<w:GridColumn ID="gcApprovalCode" runat="server" Title="Approval" Bind="ApprovalCode.Code" />
	<w:GridColumn ID="gcApproved" runat="server" Title="Approved" Bind="IsApproved" />
	<w:GridColumn ID="gcAssignedTo" runat="server" Title="Assigned to" Bind="AssignedTo.Name" />
	<w:GridColumn ID="gcCondComments" runat="server" Title="Comments" Bind="Comments" />
</w:Grid>
