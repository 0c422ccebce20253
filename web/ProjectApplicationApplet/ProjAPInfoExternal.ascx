<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjAPInfoExternal" %>
<w:Grid ID="gProjAPInfoExternal" runat="server" Title="Project Applications" KeyBind="ProjectApplication.ProjectApplicationKey" SingleSelect="true">
	<w:GridColumn ID="gcApKey" runat="server" Bind="ProjectApplication.ProjectApplicationKey" Hidden="true" />
	<w:GridColumn ID="gcApNumber" runat="server" Title="Application #" Bind="ProjectApplication.ApplicationNumber" />
	<w:GridColumn ID="gcApType" runat="server" Title="Type" Bind="ProjectApplication.ApplicationType.ApplicationType" />
	<w:GridColumn ID="gcApStatus" runat="server" Title="Status" Bind="PROJAPPLICATIONSTATUS" />
	<w:GridColumn ID="gcApDate" runat="server" Title="Taken in" Bind="ProjectApplication.ApplicationDateTime" />
	<w:GridColumn ID="gcApAddress" runat="server" Title="Address" Bind="ProjectApplication.Address.FullAddress" />
	<w:GridColumn ID="gcAddrKey" runat="server" Bind="ProjectApplication.Address.AddressKey" Hidden="true" />
</w:Grid>
