<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjStatusCodeAppPopupWApType" %>
<w:NavigationBar ID="nbStatusCode" runat="server" Title="Status Codes">
	<w:Button ID="btSearch" runat="server" Text="Search" Event="PerformSearch" />
	<w:Button ID="btClear" runat="server" Text="Clear" Event="ClearForm" />
	<w:Button ID="btSelect" runat="server" Text="Select" Event="OnSelect" />
	<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnCancel" />
</w:NavigationBar>
<w:SearchGridLayout ID="SearchGridLayout1" runat="server">
	<w:EditBox ID="ebStatusCode" runat="server" Title="Status code" Bind="StatusCodeLink.StatusCode.Code" />
	<w:EditBox ID="ebApplType" runat="server" Title="Application type" Bind="StatusCodeLink.ApplicationTypeKey.ApplicationType" />
</w:SearchGridLayout>
<w:Grid ID="gdSearch" runat="server" Title="Status Codes" KeyBind="StatusCodeLink.StatusCode.Code" OpenEvent="OnSelect" SingleSelect="true">
	<w:GridColumn ID="gcStatusCode" runat="server" Title="Status code" Bind="StatusCodeLink.StatusCode.Code" />
	<w:GridColumn ID="gcDescription" runat="server" Title="Description" Bind="StatusCodeLink.StatusCode.Description" />
	<w:GridColumn ID="gcApplType" runat="server" Title="Application type" Bind="StatusCodeLink.ApplicationTypeKey.ApplicationType" />
</w:Grid>
