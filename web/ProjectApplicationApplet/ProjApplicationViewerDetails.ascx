<%@ Control Language="C#" %>
<w:Grid ID="gridApplicationDetails" runat="server" Title="Application Details" Bind="ProjectApplication.Details" KeyBind="ApplicationDetailKey" AddEvent="OnAddDetail" DeleteEvent="OnDeleteDetail" InfoViewer="Welririx.CDR.Project.ProjApplicationViewerDetailApplet" OpenEvent="OnOpenInfoViewer">
	<w:GridColumn ID="Description" runat="server" Title="Detail" Bind="ApplicationDetailType.Description" ZoomDelegate="AfterDetailZoom" />
	<w:GridColumn ID="gcDisplayOrder" runat="server" Title="Order" Bind="ApplicationDetailType.DisplayOrder" />
	<w:MenuCommand ID="mcEditDetail" runat="server" Text="Edit Detail" Event="OnEditDetail" />
</w:Grid>
