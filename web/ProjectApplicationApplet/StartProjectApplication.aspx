<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head>
	<title>Start Application</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<div class="header"><a href="../Default.aspx">Main page</a> &gt; Start a new project application</div>
	<form id="frmStartApplication" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Start Project Application">
			<w:Button ID="btnSave" runat="server" Text="Save" Event="OnSaveClick" />
			<w:Button ID="btnClear" runat="server" Text="Clear" Event="OnClearClick" />
			<w:Button ID="btnStartInfo" runat="server" Text="Procedures" Event="OpenStartInstructions" />
			<w:Button ID="btnHome" runat="server" Text="Close" Event="OnHomeClick" />
		</w:NavigationBar>
		<w:GroupBox ID="gbApplication" runat="server" Title="Application">
			<w:EditBox ID="APTypeEditBox" runat="server" Title="Application Type" Bind="ProjectApplication.ApplicationType.ApplicationType" PopupEvent="APTypePopupSearch" />
			<w:Button ID="btApplyType" runat="server" Text="Apply" Event="OnApplicationTypeChange" />
			<w:EditBox ID="ebPlanNumber" runat="server" Title="Planning A/P" PopupEvent="OnPlanningPopup" />
			<w:Button ID="btPlanNumber" runat="server" Text="Check" Event="OnPlanningNumberValidate" />
		</w:GroupBox>
		<w:TabPane ID="tpApplInfo" runat="server">
			<w:TabPage ID="tpgApplSites" runat="server" Title="Sites" Method="Rule_swpSites" />
			<w:TabPage ID="tpgApplApplicants" runat="server" Title="Applicants" Method="Rule_swpApplicants" />
			<w:TabPage ID="tpgApplJobDescription" runat="server" Title="Job Description" Method="Rule_swpJobDescription" />
			<w:TabPage ID="tpgApplDetails" runat="server" Title="Details" Method="Rule_swpDetails" />
		</w:TabPane>
	</form>
</body>
</html>
