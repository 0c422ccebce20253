<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjApplViewerTabJobDesc" %>
<w:GroupBox ID="gbWorkDesc" runat="server" Title="Job Description">
	<w:EditBox ID="ebApplicationName" runat="server" Title="Project/Phase" ReadOnly="true" Bind="ProjectApplication.ProjectPhaseName" />
	<w:EditBox ID="ebLocation" runat="server" Title="Location" ReadOnly="true" Bind="ProjectApplication.Location" />
	<w:EditBox ID="ebWorkType" runat="server" Title="Work type" ReadOnly="true" Bind="ProjectApplication.WorkType.Code" />
	<w:EditBox ID="ebWorkTypeDesc" runat="server" ReadOnly="true" Bind="ProjectApplication.WorkType.Description" />
	<w:EditBox ID="ebOccupancyType" runat="server" Title="Occupancy type" ReadOnly="true" Bind="ProjectApplication.OccupancyType.Code" />
	<w:EditBox ID="ebOccupancyTypeDesc" runat="server" ReadOnly="true" Bind="ProjectApplication.OccupancyType.Description" />
	<w:EditBox ID="ebPriority" runat="server" Title="Priority" ReadOnly="true" Bind="ProjectApplication.Priority.Code" />
	<w:EditBox ID="ebPriorityDesc" runat="server" ReadOnly="true" Bind="ProjectApplication.Priority.Description" />
	<w:EditBox ID="ebProjectArea" runat="server" Title="Building area" ReadOnly="true" Bind="ProjectApplication.BuildingArea" />
	<w:EditBox ID="ebNoOfPlans" runat="server" Title="Plans" ReadOnly="true" Bind="ProjectApplication.NumberOfPlans" />
	<w:EditBox ID="ebNoOfPages" runat="server" Title="Pages" ReadOnly="true" Bind="ProjectApplication.NumberOfPages" />
	<w:EditBox ID="ebDeclaredValuation" runat="server" Title="Declared valuation" ReadOnly="true" Bind="ProjectApplication.DeclaredValuation" />
	<w:EditBox ID="ebCalculatedValuation" runat="server" Title="Calculated valuation" ReadOnly="true" Bind="ProjectApplication.CalculatedValuation" />
	<w:HTMLComments ID="htmlcWorkDesc" runat="server" Title="Work description" ReadOnly="true" Bind="ProjectApplication.WorkDescription" />
</w:GroupBox>
<w:GroupBox ID="gbStatus" runat="server" Title="Status">
	<w:EditBox ID="ebProcessStatus" runat="server" Title="Status" ReadOnly="true" Bind="ProjectApplication.ProjectApplicationStatus.Code" />
	<w:EditBox ID="ebProcessStatusDesc" runat="server" ReadOnly="true" Bind="ProjectApplication.ProjectApplicationStatus.Description" />
	<w:EditBox ID="ebState" runat="server" Title="Milestone" ReadOnly="true" Bind="ProjectApplication.ProcessState.Code" />
	<w:EditBox ID="ebAPExpires" runat="server" Title="Expires" ReadOnly="true" Bind="ProjectApplication.ExpireDateTime" />
</w:GroupBox>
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
