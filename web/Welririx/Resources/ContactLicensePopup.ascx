<%@ Control Language="C#" %>
<w:NavigationBar ID="nbContactLicense" runat="server" Title="Select a License">
	<w:Button ID="btSelect" runat="server" Text="Select" Event="OnSelect" />
	<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnCancel" />
</w:NavigationBar>
<w:Grid ID="gdLicenses" runat="server" Title="Licenses of the contact" KeyBind="ContractorsLicense.ContractorsLicenseKey" SingleSelect="true" OpenEvent="OnSelect">
	<w:GridColumn ID="gcLicenseKey" runat="server" Bind="ContractorsLicense.ContractorsLicenseKey" Hidden="true" />
	<w:GridColumn ID="gcLicNumber" runat="server" Title="License #" Bind="ContractorsLicense.LicenseNumber" />
	<w:GridColumn ID="gcLicType" runat="server" Title="Type" Bind="ContractorsLicense.LicenseType.Code" />
	<w:GridColumn ID="gcExpire" runat="server" Title="Expires" Bind="ContractorsLicense.ExpireDate" />
	<w:GridColumn ID="gcIsInactive" runat="server" Title="Inactive" Bind="ContractorsLicense.IsInactive" />
</w:Grid>
