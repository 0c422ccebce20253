<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjApplViewerTabActivities" %>
<w:Grid ID="gReviews" runat="server" Title="Reviews" Bind="ProjectApplication.Reviews" KeyBind="ReviewKey">
	<w:GridColumn ID="gcReviewType" runat="server" Title="Review" Bind="ReviewType" />
	<w:GridColumn ID="gcReviewStatus" runat="server" Title="Status" Bind="Status" />
</w:Grid>
<w:Grid ID="gInspections" runat="server" Title="Inspections" Bind="ProjectApplication.Inspections" KeyBind="InspectionKey">
	<w:GridColumn ID="gcInspectionType" runat="server" Title="Inspection" Bind="InspectionType" />
	<w:GridColumn ID="gcInspectionStatus" runat="server" Title="Status" Bind="Status" />
</w:Grid>
<w:Grid ID="gConditions" runat="server" Title="Conditions" Bind="ProjectApplication.Conditions" KeyBind="ConditionKey">
	<w:GridColumn ID="gcCondTypeKey" runat="server" Bind="ConditionType.ConditionTypeKey" Hidden="true" />
	<w:GridColumn ID="gcCondType" runat="server" Title="Condition" Bind="ConditionType.Code" />
	<w:GridColumn ID="gcCondComments" runat="server" Title="Comments" Bind="Comments" />
</w:Grid>
