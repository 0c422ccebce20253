<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjApplicationViewerHeaderNo" %>
<w:GroupArea ID="gaHeader" runat="server">
	<w:Label ID="labelNoAccess" runat="server" Text="You do not have the right to view this application." />
</w:GroupArea>
