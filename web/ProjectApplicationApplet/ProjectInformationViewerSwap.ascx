<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjectInformationViewerSwap" %>
<w:GroupBox ID="GBInformation" runat="server" Title="Application">
	<w:EditBox ID="ebApplicationType" runat="server" Title="Type" ReadOnly="true" Bind="ProjectApplication.ApplicationType.Description" />
	<w:EditBox ID="ebPrimaryAppl" runat="server" Title="Primary applicant" ReadOnly="true" Bind="Info.Identity.FirstName" />
	<w:EditBox ID="ebPrimaryApplLastName" runat="server" ReadOnly="true" Bind="Info.Identity.LastName" />
	<w:Button ID="btnSOP" runat="server" Text="Procedure" Event="OpenSOP" />
	<w:UserControlContainer ID="uccAddress" runat="server" />
	<w:MapDrawer ID="mdAddressGIS" runat="server" />
	<w:UserControlContainer ID="uccHeader" runat="server" />
	<w:UserControlContainer ID="uccTabPages" runat="server" />
</w:GroupBox>
