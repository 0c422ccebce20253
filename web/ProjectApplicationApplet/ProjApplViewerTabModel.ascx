<%@ Control Language="C#" %>
<%@ Register TagPrefix="uc" TagName="ModelHome" Src="ProjApplViewerModelHomeSwap.ascx" %>
<uc:ModelHome ID="ucModelHome" runat="server" />
<w:Grid ID="gModel" runat="server" Title="Model Homes" KeyBind="gcModelNumber" AddEvent="OnModelAdd" ChangeEvent="OnModelUpdate" DeleteEvent="OnModelDelete" SingleSelect="true">
	<w:GridColumn ID="gcModelNumber" runat="server" Title="Model #" Event="OnViewModel" />
	<w:GridColumn ID="gcModelTitle" runat="server" Title="Model" />
	<w:GridColumn ID="gcModelComments" runat="server" Title="Comments" />
	<w:GridColumn ID="gcOptionModelNumber" runat="server" Title="Option #" Event="OnViewOption" />
	<w:GridColumn ID="gcOptionModelTitle" runat="server" Title="Option" />
	<w:GridColumn ID="gcOptionModelComments" runat="server" Title="Option comments" />
</w:Grid>
