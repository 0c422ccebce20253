<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjectInformationViewerBlankGB" %>
<w:GroupBox ID="GBInformation" runat="server" Title="Application">
	<w:Label ID="labelNoAccess" runat="server" Text="You do not have the right to view this application." />
</w:GroupBox>
