<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjApplViewerTabBuildApp" %>
<w:Grid ID="grProjectBuild" runat="server" Title="Building Applications" Bind="ProjectApplication.BuildingApplications" KeyBind="ProjectBuildingApplicationKey">
	<w:GridColumn ID="gcBuildingNo" runat="server" Title="A/P #" Bind="BuildingApplication.ApplicationNumber" />
	<w:GridColumn ID="gcBuildingComments" runat="server" Title="Comments" Bind="Comments" />
</w:Grid>
