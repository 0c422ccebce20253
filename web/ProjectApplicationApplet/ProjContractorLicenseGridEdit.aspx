<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjContractorLicenseGridEdit" %>
<!DOCTYPE html>
<html>
<head>
	<title>Change Associated Licenses</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmProjContractorLicenseGridEdit" runat="server">
		<w:NavigationBar ID="NBProjContractorLicenseGridEdit" runat="server" Title="Change Associated Licenses: add or remove a license">
			<w:Button ID="btPrevious" runat="server" Text="Previous" Event="OnChangeContractorLicensePrevious" />
			<w:Button ID="btClose" runat="server" Text="Close" Event="OnContractorLicenseEditClose" />
		</w:NavigationBar>
		<w:GroupBox ID="gbApplication" runat="server" Title="Application">
			<w:EditBox ID="ebApNumber" runat="server" Title="Application #" ReadOnly="true" Bind="ProjectApplication.ApplicationNumber" />
		</w:GroupBox>
		<w:Grid ID="GDProjContractorLicenseGrid0" runat="server" Title="Applicant" Bind="ProjectApplication.Applicants" KeyBind="ApplicantKey" SingleSelect="true" SelectEvent="OnLicProfSelect" OpenEvent="OnLicProfSelect">
			<w:GridColumn ID="GDColApplicantKey" runat="server" Bind="ApplicantKey" Hidden="true" />
			<w:GridColumn ID="gcApplLastName" runat="server" Title="Last name" Bind="Contact.Identity.LastName" />
			<w:GridColumn ID="gcApplFirstName" runat="server" Title="First name" Bind="Contact.Identity.FirstName" />
			<w:GridColumn ID="gcApplType" runat="server" Title="Applicant type" Bind="ApplicantType" />
		</w:Grid>
		<w:Grid ID="GDProjContractorLicenseGridEdit0" runat="server" Title="Associated licenses" KeyBind="ContractorsLicense.ContractorsLicenseKey" SingleSelect="true"
			AddEvent="OnContractorLicenseAdd" DeleteEvent="OnContractorLicenseDelete">
			<w:GridColumn ID="GDColLicenseCheckKey" runat="server" Bind="ContractorsLicense.ContractorsLicenseKey" Hidden="true" />
			<w:GridColumn ID="gcLicNumber" runat="server" Title="License #" Bind="ContractorsLicense.LicenseNumber" />
			<w:GridColumn ID="gcLicType" runat="server" Title="Type" Bind="ContractorsLicense.LicenseType.Code" />
			<w:GridColumn ID="gcLastName" runat="server" Title="Last name" Bind="ContractorsLicense.Licensee.LastName" />
			<w:GridColumn ID="gcFirstName" runat="server" Title="First name" Bind="ContractorsLicense.Licensee.FirstName" />
			<w:GridColumn ID="gcExpire" runat="server" Title="Expires" Bind="ContractorsLicense.ExpireDate" />
			<w:GridColumn ID="gcIsInactive" runat="server" Title="Inactive" Bind="ContractorsLicense.IsInactive" />
			<w:GridColumn ID="gcInactiveDate" runat="server" Title="Inactive since" Bind="ContractorsLicense.InactiveDate" />
		</w:Grid>
	</form>
</body>
</html>
