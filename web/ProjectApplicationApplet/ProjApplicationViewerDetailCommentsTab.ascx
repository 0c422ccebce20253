<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjApplicationViewerDetailCommentsTab" %>
<w:GroupBox ID="gbComments" runat="server" Title="Comments">
	<w:HTMLComments ID="htmlcComments" runat="server" />
</w:GroupBox>
