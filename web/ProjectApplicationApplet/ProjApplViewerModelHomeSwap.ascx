<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjApplViewerModelHomeSwap" %>
<w:GroupBox ID="gbBaseModel" runat="server" Title="Project">
	<w:EditBox ID="ebProjNo" runat="server" Title="A/P #" ReadOnly="true" Bind="ProjectApplication.ApplicationNumber" />
	<w:EditBox ID="ebPhaseName" runat="server" Title="Project/Phase" ReadOnly="true" Bind="ProjectApplication.ProjectPhaseName" />
	<w:EditBox ID="ebSubDiv" runat="server" Title="Subdivision" ReadOnly="true" Bind="ProjectApplication.SubDivision.Code" />
	<w:EditBox ID="ebArea" runat="server" Title="Building area" ReadOnly="true" Bind="ProjectApplication.BuildingArea" />
	<w:EditBox ID="ebSizeDesc" runat="server" Title="Characteristic group" ReadOnly="true" Bind="ProjectApplication.ModelCharacteristicGroup.Code" />
</w:GroupBox>
