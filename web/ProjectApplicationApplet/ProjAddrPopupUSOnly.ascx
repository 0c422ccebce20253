<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjAddrPopupUSOnly" %>
<w:GroupBox ID="GroupBox1" runat="server" Title="Find the address">
	<w:EditBox ID="ebStNum" runat="server" Title="Street No." />
	<w:EditBox ID="ebStName" runat="server" Title="Street Name" />
	<w:EditBox ID="ebSuffix" runat="server" Title="Suffix" />
	<w:EditBox ID="ebStSub" runat="server" Title="Unit" />
	<w:EditBox ID="ebCity" runat="server" Title="City" />
	<w:EditBox ID="ebState" runat="server" Title="State" />
	<w:EditBox ID="ebZip" runat="server" Title="ZIP" />
	<w:Button ID="btFind" runat="server" Text="Find" Event="OnAddressSearch" />
	<w:Button ID="btClearAddress" runat="server" Text="Clear" Event="ClearAddress" />
	<w:EditBox ID="ebSelected" runat="server" Title="Address" ReadOnly="true" />
</w:GroupBox>
<w:Grid ID="Grid1" runat="server" Title="Matching Addresses" KeyBind="Address.AddressKey" OpenEvent="OnAddressSelect" SingleSelect="true">
	<w:GridColumn ID="gcAddressKey" runat="server" Bind="Address.AddressKey" Hidden="true" />
	<w:GridColumn ID="gcFullAddress" runat="server" Title="Address" Bind="Address.FullAddress" />
</w:Grid>
