<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjApplViewerLogs" %>
<w:Grid ID="gEventLog" runat="server" Title="Event Log" Bind="ProjectApplication.Logs" KeyBind="LogKey" AddEvent="OngEventLogRowAdd" ChangeEvent="OngEventLogRowChange" SingleSelect="true">
	<w:GridColumn ID="gcApplicationLogKey" runat="server" Bind="LogKey" Hidden="true" />
	<w:GridColumn ID="gcLogDate" runat="server" Title="Date" Bind="LogDateTime" />
	<w:GridColumn ID="gcLogInspection" runat="server" Title="Event" Bind="EventType" />
	<w:GridColumn ID="gcLogComments" runat="server" Title="Comments" Bind="Comments" />
</w:Grid>
<w:Grid ID="gStatus" runat="server" Title="Status Log" Bind="ProjectApplication.StatusLogs" KeyBind="StatusLogKey">
	<w:GridColumn ID="gcStatusDate" runat="server" Title="Date" Bind="LogDateTime" />
	<w:GridColumn ID="gcOldStatus" runat="server" Title="From Status" Bind="OldStatus.Code" />
	<w:GridColumn ID="gcNewStatus" runat="server" Title="To Status" Bind="NewStatus.Code" />
	<w:GridColumn ID="gcNewState" runat="server" Title="Milestone" Bind="NewProcessState.Code" />
	<w:GridColumn ID="gcUser" runat="server" Title="By" Bind="UserName" />
</w:Grid>
