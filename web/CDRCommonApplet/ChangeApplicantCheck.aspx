<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head>
	<title>Change Applicant</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmChangeApplicantCheck" runat="server">
		<w:NavigationBar ID="nbChangeApplicantCheck" runat="server" Title="Change Applicant">
			<w:Button ID="btOk" runat="server" Text="OK" Event="OnCheckApplicantOk" />
			<w:Button ID="btCancel" runat="server" Text="Cancel" Event="OnCheckApplicantCancel" />
		</w:NavigationBar>
		<w:GroupBox ID="gbPrompt" runat="server">
			<w:Label ID="lblPromptText" runat="server" Text="The contact of the primary applicant changes. Go on?" />
		</w:GroupBox>
	</form>
</body>
</html>
