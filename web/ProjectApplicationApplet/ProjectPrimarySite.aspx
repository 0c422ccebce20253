<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjectPrimarySite" %>
<!DOCTYPE html>
<html>
<head>
	<title>Primary Site</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmProjectPrimarySite" runat="server">
		<w:NavigationBar ID="Navigationbar1" runat="server" Title="Primary Site">
			<w:Button ID="btnStartInfo" runat="server" Text="Procedures" Event="OpenStartInstructions" />
			<w:Button ID="next" runat="server" Text="Next" Event="OnSelectSitesTab" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Application">
			<w:EditBox ID="APTypeEditBox" runat="server" Title="Application Type" Bind="ProjectApplication.ApplicationType.ApplicationType" PopupEvent="APTypePopupSearch" />
			<w:EditBox ID="ebPlanNumber" runat="server" Title="Planning A/P" PopupEvent="OnPlanningPopup" />
		</w:GroupBox>
		<w:GroupBox ID="GroupBox2" runat="server" Title="Site">
			<w:DropDownBox ID="ddbSiteType" runat="server" Title="Site Type">
				<w:DropDownItem ID="ddiAddress" runat="server" Text="Address" Value="address" />
				<w:DropDownItem ID="ddiParcel" runat="server" Text="Parcel" Value="parcel" />
				<w:DropDownItem ID="ddiProperty" runat="server" Text="Property" Value="property" />
			</w:DropDownBox>
			<w:UserControlContainer ID="ctlInfo" runat="server" />
			<w:MapDrawer ID="mdAddressGIS" runat="server" />
			<w:Button ID="btFill" runat="server" Text="Fill Associated Sites" Event="OnFillAssociatedProperties" />
			<w:Grid ID="grAssocProp" runat="server" Title="Associated Sites" Bind="ProjectApplication.AssociatedProperties" KeyBind="AssociatedPropertyKey" DeleteEvent="OnAssocPropDelete">
				<w:GridColumn ID="gcAssocAddress" runat="server" Title="Address" Bind="Address.FullAddress" />
				<w:GridColumn ID="gcAssocParcel" runat="server" Title="Parcel ID" Bind="Parcel.ParcelID" />
			</w:Grid>
		</w:GroupBox>
	</form>
</body>
</html>
