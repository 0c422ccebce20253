<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjApplicationViewerDetailCommentsTab" %>
<w:GroupBox ID="gbComments" runat="server" Title="Comments">
	<w:HTMLComments ID="hcComments" runat="server" Bind="ApplicationDetail.Comments" />
</w:GroupBox>
