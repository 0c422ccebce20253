<%@ Control Language="C#" %>
<w:Grid ID="grParents" runat="server" Title="Parents" Bind="ProjectApplication.ParentRelationships" KeyBind="ParentChildRelationshipKey" AddEvent="OnParentAdd" ChangeEvent="OnParentUpdate" DeleteEvent="OnParentDelete" SingleSelect="true">
	<w:GridColumn ID="gcParentNo" runat="server" Title="A/P #" Bind="ParentApplication.ApplicationNumber" />
	<w:GridColumn ID="gcParentType" runat="server" Title="Type" Bind="ParentApplication.ApplicationType.ApplicationType" />
	<w:GridColumn ID="gcParentStatus" runat="server" Title="Status" Bind="ParentApplication.ProjectApplicationStatus.Code" />
	<w:GridColumn ID="gcParentComments" runat="server" Title="Comments" Bind="Comments" />
</w:Grid>
<w:Grid ID="grChildren" runat="server" Title="Children" Bind="ProjectApplication.ChildrenRelationships" KeyBind="ParentChildRelationshipKey" AddEvent="OnChildAdd" ChangeEvent="OnChildUpdate" DeleteEvent="OnChildDelete" SingleSelect="true">
	<w:GridColumn ID="gcChildNo" runat="server" Title="A/P #" Bind="ChildApplication.ApplicationNumber" />
	<w:GridColumn ID="gcChildType" runat="server" Title="Type" Bind="ChildApplication.ApplicationType.ApplicationType" />
	<w:GridColumn ID="gcChildStatus" runat="server" Title="Status" Bind="ChildApplication.ProjectApplicationStatus.Code" />
	<w:GridColumn ID="gcChildComments" runat="server" Title="Comments" Bind="Comments" />
</w:Grid>
<w:UserControlContainer ID="uccRelatedApplications" runat="server" />
<w:Grid ID="grBuildings" runat="server" Title="Building Applications" Bind="ProjectApplication.BuildingApplications" KeyBind="ProjectBuildingApplicationKey" AddEvent="OnBuildingAdd" ChangeEvent="OnBuildingUpdate" DeleteEvent="OnBuildingDelete" SingleSelect="true">
	<w:GridColumn ID="gcBuildingNo" runat="server" Title="A/P #" Bind="BuildingApplication.ApplicationNumber" />
	<w:GridColumn ID="gcBuildingComments" runat="server" Title="Comments" Bind="Comments" />
</w:Grid>
<w:Grid ID="grPlanApps" runat="server" Title="Planning Applications" Bind="ProjectApplication.SavedPlanningLinks" KeyBind="PlanningProjectApplicationKey" AddEvent="OnPlanningAdd" ChangeEvent="OnPlanningUpdate" DeleteEvent="OnPlanningDelete" SingleSelect="true">
	<w:GridColumn ID="gcPlanningNo" runat="server" Title="A/P #" Bind="PlanningApplication.ApplicationNumber" />
</w:Grid>
<w:Grid ID="gApplicationGroups" runat="server" Title="Groups" Bind="ProjectApplication.Application.ApplicationGroupLinks" KeyBind="ApplicationGroupLinkKey">
	<w:GridColumn ID="gcGroupName" runat="server" Title="Group" Bind="ApplicationGroup.ApplicationGroupName" />
</w:Grid>
