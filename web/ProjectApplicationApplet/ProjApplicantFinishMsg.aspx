<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjApplicantFinishMsg" %>
<!DOCTYPE html>
<html>
<head>
	<title>Project Application Applicant - Continue Confirmation</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmProjApplicantFinishMsg" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Project Application Applicant - Continue Confirmation" />
		<w:GroupBox ID="GroupBox1" runat="server">
			<asp:Label ID="Label1" runat="server" Text="Add the applicant to the application?" />
			<w:Button ID="button1" runat="server" Text="Continue" Event="OnApplicantMsgContinueClick" />
		</w:GroupBox>
	</form>
</body>
</html>
