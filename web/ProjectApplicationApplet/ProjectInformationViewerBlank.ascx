<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjectInformationViewerBlank" %>
<w:GroupBox ID="GBInformation" runat="server" Title="Application">
	<w:Label ID="labelBlank" runat="server" Text="Search for an application by its number or its project/phase name." />
</w:GroupBox>
