<%@ Control Language="C#" %>
<w:NavigationBar ID="nbFormulas" runat="server" Title="Formulas">
	<w:Button ID="btSearch" runat="server" Text="Search" Event="PerformSearch" />
	<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnCancel" />
</w:NavigationBar>
<w:GroupBox ID="gbFormula" runat="server" Title="Formula">
	<w:EditBox ID="ebMethodName" runat="server" Title="Method" Bind="Handler.MethodName" />
</w:GroupBox>
<w:Grid ID="gdSearch" runat="server" Title="Formulas" KeyBind="Handler.HandlerKey" OpenEvent="OnSelect" SingleSelect="true">
	<w:GridColumn ID="gcHandlerKey" runat="server" Bind="Handler.HandlerKey" Hidden="true" />
	<w:GridColumn ID="dispName" runat="server" Title="Method" Bind="Handler.MethodName" />
	<w:GridColumn ID="gcClassName" runat="server" Title="Class" Bind="Handler.ClassName" />
</w:Grid>
