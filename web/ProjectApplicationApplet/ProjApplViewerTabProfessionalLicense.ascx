<%@ Control Language="C#" %>
<w:Grid ID="gRequiredLicenses" runat="server" Title="Required Licenses" />
<w:Grid ID="gContractorLicenses" runat="server" Title="Associated Licenses" Bind="ProjectApplication.ApplicantLicenseChecks" KeyBind="ApplicantLicenseCheckKey">
	<w:GridColumn ID="gcLicNumber" runat="server" Title="License #" Bind="RequiredContractorLicense.LicenseNumber" />
	<w:GridColumn ID="gcLicType" runat="server" Title="Type" Bind="RequiredContractorLicense.LicenseType.Code" />
	<w:GridColumn ID="gcLicLastName" runat="server" Title="Last name" Bind="RequiredContractorLicense.Licensee.LastName" />
	<w:GridColumn ID="gcLicFirstName" runat="server" Title="First name" Bind="RequiredContractorLicense.Licensee.FirstName" />
	<w:GridColumn ID="gcLicExpire" runat="server" Title="Expires" Bind="RequiredContractorLicense.ExpireDate" />
</w:Grid>
