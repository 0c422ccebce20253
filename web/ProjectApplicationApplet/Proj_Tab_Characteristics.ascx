<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjApplViewerCharacteristics" %>
<w:GroupBox ID="gbCharacteristics" runat="server" Title="Characteristics">
	<w:EditBox ID="ebCharacteristicGroup" runat="server" Title="Characteristic group" ReadOnly="true" Bind="ProjectApplication.ModelCharacteristicGroup.Code" />
</w:GroupBox>
