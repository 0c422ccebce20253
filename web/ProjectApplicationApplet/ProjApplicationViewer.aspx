<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.InfoViewerPage" %>
<!DOCTYPE html>
<html>
<head>
	<title>Application Viewer</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<div class="header"><a href="../Default.aspx">Main page</a> &gt; Application Viewer</div>
	<form id="frmApplicationViewer" runat="server">
		<w:NavigationBar ID="nbProjApplViewer" runat="server" Title="Application Viewer">
			<w:Button ID="btnCheckStatus" runat="server" Text="Check Status" Event="OnCheckStatus" />
			<w:Button ID="btnInformation" runat="server" Text="Procedure" Event="OpenSOP" />
			<w:GroupArea ID="btAction" runat="server" Title="Actions">
				<w:MenuCommand ID="mcChangeStatusState" runat="server" Text="Change Status and Milestone" Event="OnChangeStatusState" />
				<w:MenuCommand ID="mcChangeApplicationInfo" runat="server" Text="Change Job Description" Event="OnChangeAPInfo" />
				<w:MenuCommand ID="mcChangeSites" runat="server" Text="Change Sites" Event="OnChangeSitePropertyInfo" />
				<w:MenuCommand ID="mcChangeApplicants" runat="server" Text="Change Applicants" Event="OnChangeApplicants" />
				<w:MenuCommand ID="mcChangeContractorLicense" runat="server" Text="Change Associated Licenses" Event="OnChangeContractorLicense" />
				<w:MenuCommand ID="mcChangeCharacteristicGroup" runat="server" Text="Change Model Characteristic Group" Event="OnChangeCharacteristicGroup" />
				<w:MenuCommand ID="mcStartBuildingApp" runat="server" Text="Start Building Application" Event="OnStartBuildingApplication" />
				<w:MenuCommand ID="mcGroupAdd" runat="server" Text="Group Add" Event="OnGroupAdd" />
				<w:MenuCommand ID="mcSupervisorOverride" runat="server" Text="Supervisor Override" Event="OnSupervisorOverride" />
			</w:GroupArea>
		</w:NavigationBar>
		<w:GroupBox ID="GBInformation" runat="server" Title="Application">
			<w:UserControlContainer ID="uccHeader" runat="server" />
			<w:UserControlContainer ID="uccTabPages" runat="server" />
		</w:GroupBox>
	</form>
</body>
</html>
