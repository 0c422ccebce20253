<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjectInformationViewerSearch" %>
<!DOCTYPE html>
<html>
<head>
	<title>Application Information Viewer</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<div class="header"><a href="../Default.aspx">Main page</a> &gt; Application Information Viewer</div>
	<form id="frmInformationViewer" runat="server">
		<w:NavigationBar ID="NBApplicationInformationViewer" runat="server" Title="Application Information Viewer">
			<w:Button ID="btnSearch" runat="server" Text="Search" Event="OnSearchApplications" />
			<w:Button ID="btnClear" runat="server" Text="Clear" Event="OnClear" />
			<w:Button ID="btnViewPrev" runat="server" Text="Previous" Event="OnViewPrevious" />
			<w:Button ID="btnViewNext" runat="server" Text="Next" Event="OnViewNext" />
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
		<w:GroupBox ID="GBSearch" runat="server" Title="Search">
			<w:EditBox ID="EBApplicationNumber" runat="server" Title="A/P #" Bind="SearchApplication.ApplicationNumber" PopupEvent="OnApplicationNoPopup" />
			<w:EditBox ID="EBPhaseName" runat="server" Title="Project/Phase" Bind="SearchApplication.ProjectPhaseName" />
			<w:Label ID="lblAddress" runat="server" />
			<w:UserControlContainer ID="UserControlContainer2" runat="server" Moniker="Welririx.Property.AddressSearchApplet" />
		</w:GroupBox>
		<w:UserControlContainer ID="uccInformationSwap" runat="server" />
	</form>
</body>
</html>
