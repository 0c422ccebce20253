<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjBulkStateChangeSearch" %>
<w:NavigationBar ID="nbProjBulkStatusChange" runat="server" Title="Bulk State Change">
	<w:Button ID="button1" runat="server" Text="Search" Event="PerformSearch" />
</w:NavigationBar>
<w:GroupBox ID="gbSearch" runat="server" Title="Search">
	<w:SearchRange ID="srAPNo" runat="server" Title="A/P #" Bind="ProjectApplication.ApplicationNumber" />
	<w:EditBox ID="ebApplType" runat="server" Title="Application Type" Bind="ProjectApplication.ApplicationType.ApplicationType" />
	<w:EditBox ID="ebWorkType" runat="server" Title="Work Type" Bind="ProjectApplication.WorkType.Code" />
	<w:EditBox ID="ebOccupancyType" runat="server" Title="Occupancy Type" Bind="ProjectApplication.OccupancyType.Code" />
	<w:EditBox ID="ebPriority" runat="server" Title="Priority" Bind="ProjectApplication.Priority.Code" />
</w:GroupBox>
<w:SearchGridLayout ID="RG" runat="server">
	<w:Grid ID="gdSearch" runat="server" Title="Project Applications" KeyBind="ProjectApplication.ProjectApplicationKey">
		<w:GridColumn ID="gcApplKey" runat="server" Bind="ProjectApplication.ProjectApplicationKey" Hidden="true" />
		<w:GridColumn ID="gcAPNo" runat="server" Title="A/P #" Bind="ProjectApplication.ApplicationNumber" />
		<w:GridColumn ID="gcApplicationType" runat="server" Title="Type" Bind="ProjectApplication.ApplicationType.ApplicationType" />
		<w:GridColumn ID="gcStatus" runat="server" Title="Status" Bind="ProjectApplication.ProjectApplicationStatus.Code" />
		<w:GridColumn ID="gcProcessState" runat="server" Title="Milestone" Bind="ProjectApplication.ProcessState.Code" />
		<w:GridColumn ID="gcWorkType" runat="server" Title="Work Type" Bind="ProjectApplication.WorkType.Code" />
		<w:GridColumn ID="gcPriority" runat="server" Title="Priority" Bind="ProjectApplication.Priority.Code" />
		<w:MenuCommand ID="mcChangeAPState" runat="server" Text="Change State" Event="OnChangeAPState" />
	</w:Grid>
</w:SearchGridLayout>
