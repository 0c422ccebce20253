<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjApplicationViewerDetailsTab" %>
<w:GroupBox ID="gbDetail" runat="server" Title="Detail">
	<w:EditBox ID="ebDetailType" runat="server" Title="Detail" ReadOnly="true" Bind="ApplicationDetail.ApplicationDetailType.Description" />
	<w:UserControlContainer ID="UserControlUcc" runat="server" />
</w:GroupBox>
