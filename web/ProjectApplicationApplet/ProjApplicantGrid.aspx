<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjApplicantGrid" %>
<!DOCTYPE html>
<html>
<head>
	<title>Project Application Applicants</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmProjApplicantGrid" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Project Application Applicants" />
		<w:Grid ID="gProjApplicantGrid" runat="server" Title="Applicants" Bind="ProjectApplication.Applicants" KeyBind="ApplicantKey" DeleteEvent="OnApplicantRowDelete">
			<w:GridColumn ID="ColPrimary" runat="server" Title="Primary" Bind="IsPrimaryApplicant" />
			<w:GridColumn ID="ColRespAccountHolder" runat="server" Title="Account" Bind="IsRespAccountHolder" />
			<w:GridColumn ID="gcLastName" runat="server" Title="Last Name" Bind="Contact.Identity.LastName" />
			<w:GridColumn ID="gcFirstName" runat="server" Title="First Name" Bind="Contact.Identity.FirstName" />
			<w:GridColumn ID="gcApplicantType" runat="server" Title="Type" Bind="ApplicantType" />
		</w:Grid>
	</form>
</body>
</html>
