<%@ Control Language="C#" Inherits="Welririx.CDR.ProjApplViewerModelHomeTxt" %>
<w:GroupArea ID="gaModelHomeProject" runat="server" Title="Project">
	<w:UserControlContainer ID="uccModelProject" runat="server" />
</w:GroupArea>
<w:GroupArea ID="gaModel" runat="server" Title="Model">
	<w:GroupBox ID="gbBaseModel" runat="server" Title="Base model">
		<w:EditBox ID="ebBaseModel" runat="server" Title="Base model" ReadOnly="true" Bind="ProjectApplication.ModelCharacteristicGroup.Code" />
		<w:UserControlContainer ID="uccBaseModel" runat="server" />
	</w:GroupBox>
	<w:Grid ID="gOptions" runat="server" Title="Options" />
</w:GroupArea>
