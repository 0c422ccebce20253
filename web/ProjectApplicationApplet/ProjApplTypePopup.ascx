<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjApplTypePopup" %>
<w:NavigationBar ID="nbApplTypePopup" runat="server" Title="Project Application Types">
	<w:Button ID="btSearch" runat="server" Text="Search" Event="PerformSearch" />
	<w:Button ID="btSelect" runat="server" Text="Select" Event="OnSelect" />
	<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnCancel" />
</w:NavigationBar>
<w:GroupBox ID="gbApplType" runat="server" Title="Application Type">
	<w:EditBox ID="ebApplType" runat="server" Title="Type" Bind="ApplicationType.ApplicationType" />
	<w:EditBox ID="ebDescript" runat="server" Title="Description" Bind="ApplicationType.Description" />
	<w:CheckBox ID="ckEffectiveOnly" runat="server" Text="Effective types only" Checked="true" />
</w:GroupBox>
<w:SearchGridLayout ID="cvDiv" runat="server">
	<w:Grid ID="gdSearch" runat="server" Title="Application Types" KeyBind="ApplicationType.ApplicationTypeKey" OpenEvent="OnSelect" SingleSelect="true">
		<w:GridColumn ID="gcApplTypeKey" runat="server" Bind="ApplicationType.ApplicationTypeKey" Hidden="true" />
		<w:GridColumn ID="APTYPE" runat="server" Title="Type" Bind="ApplicationType.ApplicationType" />
		<w:GridColumn ID="gcDescription" runat="server" Title="Description" Bind="ApplicationType.Description" />
	</w:Grid>
</w:SearchGridLayout>
