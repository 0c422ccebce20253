<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjChangeApplicants" %>
<!DOCTYPE html>
<html>
<head>
	<title>Change Applicants</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmProjChangeApplicants" runat="server">
		<w:NavigationBar ID="nbProjChangeApplicants" runat="server" Title="Change Applicants">
			<w:Button ID="button2" runat="server" Text="Finish" Event="OnProjChangeApplicantsFinish" />
			<w:Button ID="button3" runat="server" Text="Cancel" Event="OnProjChangeApplicantsCancel" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox3" runat="server" Title="Application">
			<w:EditBox ID="ebApNumber" runat="server" Title="Application #" ReadOnly="true" Bind="ProjectApplication.ApplicationNumber" />
		</w:GroupBox>
		<w:Grid ID="gApplicants" runat="server" Title="Applicants" Bind="ProjectApplication.Applicants" KeyBind="ApplicantKey" SingleSelect="true"
			AddEvent="OnAddApplicant" ChangeEvent="OnUpdateApplicant" DeleteEvent="OnDeleteApplicant">
			<w:GridColumn ID="gcApplicantCoName" runat="server" Title="Last name" Bind="Contact.Identity.LastName" />
			<w:GridColumn ID="gcApplicantFirstName" runat="server" Title="First name" Bind="Contact.Identity.FirstName" />
			<w:GridColumn ID="gcApplicantCapacityType" runat="server" Title="Applicant type" Bind="ApplicantType" />
			<w:GridColumn ID="gcApplicantCapacity" runat="server" Title="Capacity" Bind="Capacity.Code" />
			<w:GridColumn ID="gcPrimaryApplicant" runat="server" Title="Primary" Bind="IsPrimaryApplicant" />
			<w:GridColumn ID="gcRespAccountHolder" runat="server" Title="Responsible account holder" Bind="IsRespAccountHolder" Hidden="true" />
		</w:Grid>
	</form>
</body>
</html>
