<%@ Control Language="C#" %>
<w:NavigationBar ID="nbProcessState" runat="server" Title="Milestones">
	<w:Button ID="btSearch" runat="server" Text="Search" Event="PerformSearch" />
	<w:Button ID="btSelect" runat="server" Text="Select" Event="OnSelect" />
	<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnCancel" />
</w:NavigationBar>
<w:SearchGridLayout ID="SearchGridLayout1" runat="server">
	<w:EditBox ID="ebCode" runat="server" Title="Milestone" Bind="ApplicationProcessState.Code" />
</w:SearchGridLayout>
<w:Grid ID="gdSearch" runat="server" Title="Milestones" KeyBind="ApplicationProcessState.Code" OpenEvent="OnSelect" SingleSelect="true">
	<w:GridColumn ID="gcSequence" runat="server" Title="#" Bind="ApplicationProcessState.SequenceNumber" />
	<w:GridColumn ID="gcCode" runat="server" Title="Milestone" Bind="ApplicationProcessState.Code" />
	<w:GridColumn ID="gcDescription" runat="server" Title="Description" Bind="ApplicationProcessState.Description" />
	<w:GridColumn ID="gcApplType" runat="server" Title="Application type" Bind="ApplicationProcessState.ApplicationType.ApplicationType" />
	<w:GridColumn ID="gcStatus" runat="server" Title="Status given" Bind="ApplicationProcessState.ProjectApplicationStatus.Code" />
	<w:GridColumn ID="gcKey" runat="server" Bind="ApplicationProcessState.ProcessStateKey" Hidden="true" />
</w:Grid>
