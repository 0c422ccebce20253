<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head>
	<title>Group Add</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmBulkAdd" runat="server">
		<w:NavigationBar ID="nbBulkAdd" runat="server" Title="Group Add">
			<w:Button ID="btCreate" runat="server" Text="Create" Event="OnCreateApplicationGroup" />
			<w:Button ID="btClose" runat="server" Text="Close" Event="OnClose" />
		</w:NavigationBar>
		<w:GroupBox ID="gbSource" runat="server" Title="Source application">
			<w:Label ID="lblSourceNumber" runat="server" Bind="ProjectApplication.ApplicationNumber" />
			<w:Label ID="lblSourceType" runat="server" Bind="ProjectApplication.ApplicationType.ApplicationType" />
		</w:GroupBox>
		<w:GroupBox ID="gbNewApplications" runat="server" Title="New applications">
			<w:DropDownBox ID="ddbApplicantType" runat="server" Title="Product" ChangeEvent="OnSelectCreate">
				<w:DropDownItem ID="ddProject" runat="server" Text="Project" Value="Project" />
				<w:DropDownItem ID="ddBuilding" runat="server" Text="Building" Value="Building" />
			</w:DropDownBox>
			<w:EditBox ID="APTypeEditBox" runat="server" Title="Application Type" Bind="ApplicationTypeComponent.ApplicationType" PopupEvent="APTypePopupSearch" ChangeEvent="OnApTypeChanged" />
			<w:DropDownBox ID="ddbSite" runat="server" Title="Primary site" ChangeEvent="OnSelectSiteRule">
				<w:DropDownItem ID="ddiSiteNone" runat="server" Text="None" Value="None" />
				<w:DropDownItem ID="ddiCopyPrimarySite" runat="server" Text="Copy the source's primary site" Value="CopyPrimarySite" />
				<w:DropDownItem ID="ddiEnterPrimarySites" runat="server" Text="Enter a site for each application" Value="EnterPrimarySites" />
			</w:DropDownBox>
			<w:EditBox ID="ebNumberToCreate" runat="server" Title="Number to create" DataType="Number" />
			<w:UserControlContainer ID="uccAddressParcel" runat="server" />
		</w:GroupBox>
		<w:GroupBox ID="gbGroup" runat="server" Title="Group">
			<w:CheckBox ID="cbCreateAsGroup" runat="server" Text="Add the source and the new applications to the group" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
			<w:EditBox ID="ebApGroupName" runat="server" Title="Group" PopupEvent="OnGroupNamePopup" />
			<w:CheckBox ID="cbCreateLink" runat="server" Text="The new applications come under the source" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
			<w:EditBox ID="ebCapacity" runat="server" Title="Capacity" />
		</w:GroupBox>
		<w:GroupBox ID="gbCopy" runat="server" Title="Copy from the source">
			<w:CheckBox ID="cbApData" runat="server" Text="Application data" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
			<w:CheckBox ID="cbApplicants" runat="server" Text="Applicants" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
			<w:CheckBox ID="cbAssociated" runat="server" Text="Associated sites" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
			<w:CheckBox ID="cbDetails" runat="server" Text="Details" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
			<w:CheckBox ID="cbValuations" runat="server" Text="Valuations" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
			<w:CheckBox ID="cbPlanCond" runat="server" Text="Planning conditions" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
			<w:CheckBox ID="cbParentChild" runat="server" Text="Parents and children" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
			<w:CheckBox ID="cbModelHomes" runat="server" Text="Model homes" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
			<w:CheckBox ID="cbPlanCopies" runat="server" Text="Plan copies" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
			<w:CheckBox ID="cbAttachments" runat="server" Text="Attachments" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
			<w:CheckBox ID="cbBonds" runat="server" Text="Bonds" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
		</w:GroupBox>
		<w:GroupBox ID="gbLinks" runat="server" Title="Copy the links to applications of">
			<w:CheckBox ID="cbBuilding" runat="server" Text="Building" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
			<w:CheckBox ID="cbPlanning" runat="server" Text="Planning" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
			<w:CheckBox ID="cbCase" runat="server" Text="Code enforcement" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
			<w:CheckBox ID="cbLicense" runat="server" Text="Licensing" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
			<w:CheckBox ID="cbUse" runat="server" Text="Use" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
			<w:CheckBox ID="cbTradeLicense" runat="server" Text="Trade licence" CheckedEvent="OnSelectCheckBox" UncheckedEvent="OnDeSelectCheckBox" />
		</w:GroupBox>
	</form>
</body>
</html>
