<%@ Control Language="C#" %>
<w:Grid ID="gInspections" runat="server" Title="Inspections" Bind="ProjectApplication.Inspections" KeyBind="InspectionKey">
	<w:GridColumn ID="gcInspectionType" runat="server" Title="Inspection" Bind="InspectionType" />
	<w:GridColumn ID="gcInspectionStatus" runat="server" Title="Status" Bind="Status" />
	<w:GridColumn ID="gcInspectionDate" runat="server" Title="Scheduled" Bind="ScheduledDateTime" />
	<w:GridColumn ID="gcInspectionKey" runat="server" Bind="InspectionKey" Hidden="true" />
</w:Grid>
<w:Label ID="lbRecordInspectionResults" runat="server" Text="Record inspection results" />
