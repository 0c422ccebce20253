<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjConditionTypePopup" %>
<w:NavigationBar ID="nbConditionType" runat="server" Title="Condition Types">
	<w:Button ID="btSearch" runat="server" Text="Search" Event="PerformSearch" />
	<w:Button ID="btSelect" runat="server" Text="Select" Event="OnSelect" />
	<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnCancel" />
</w:NavigationBar>
<w:SearchGridLayout ID="SearchGridLayout1" runat="server">
	<w:EditBox ID="ebConditionType" runat="server" Title="Condition type" Bind="ConditionType.Code" />
	<w:EditBox ID="ebDesc" runat="server" Title="Description" Bind="ConditionType.Description" />
	<w:CheckBox ID="cbEffectiveOnly" runat="server" Text="Effective only" Checked="true" />
</w:SearchGridLayout>
<w:Grid ID="gdSearch" runat="server" Title="Condition Types" KeyBind="ConditionType.ConditionTypeKey" OpenEvent="OnSelect" SingleSelect="true">
	<w:GridColumn ID="gcConditionTypeKey" runat="server" Bind="ConditionType.ConditionTypeKey" Hidden="true" />
	<w:GridColumn ID="gcConditionType" runat="server" Title="Condition type" Bind="ConditionType.Code" />
	<w:GridColumn ID="gcDescription" runat="server" Title="Description" Bind="ConditionType.Description" />
	<w:GridColumn ID="gcSupervisor" runat="server" Title="Supervisor approval" Bind="ConditionType.IsSupervisorApprovalRequired" />
</w:Grid>
