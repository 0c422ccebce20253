<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjApplViewerTabApplicants" %>
<w:Grid ID="gApplicants" runat="server" Title="Applicants" Bind="ProjectApplication.Applicants" KeyBind="ApplicantKey">
	<w:GridColumn ID="gcApplicantCoName" runat="server" Title="Last name" Bind="Contact.Identity.LastName" />
	<w:GridColumn ID="gcApplicantFirstName" runat="server" Title="First name" Bind="Contact.Identity.FirstName" />
	<w:GridColumn ID="gcApplicantCapacityType" runat="server" Title="Applicant type" Bind="ApplicantType" />
	<w:GridColumn ID="gcApplicantCapacity" runat="server" Title="Capacity" Bind="Capacity.Code" />
	<w:GridColumn ID="gcPrimaryApplicant" runat="server" Title="Primary" Bind="IsPrimaryApplicant" />
	<w:GridColumn ID="gcRespAccountHolder" runat="server" Title="Responsible account holder" Bind="IsPrimaryApplicant" Hidden="true" />
</w:Grid>
