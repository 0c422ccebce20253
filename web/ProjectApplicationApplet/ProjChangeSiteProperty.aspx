<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjChangeSiteProperty" %>
<!DOCTYPE html>
<html>
<head>
	<title>Change Site/Property</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmProjChangeSiteProperty" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Change Site/Property">
			<w:Button ID="btnSave" runat="server" Text="Save" Event="OnProjChangeSitePropertySave" />
			<w:Button ID="btnCancel" runat="server" Text="Cancel" Event="OnProjChangeSitePropertyCancel" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Application">
			<w:Label ID="lbAPNo" runat="server" Bind="ProjectApplication.ApplicationNumber" />
			<w:EditBox ID="APTypeEditBox" runat="server" Title="Application Type" Bind="ProjectApplication.ApplicationType.ApplicationType" PopupEvent="APTypePopupSearch" />
		</w:GroupBox>
		<w:GroupBox ID="gbPrimarySite" runat="server" Title="Primary Site">
			<w:DropDownBox ID="ddbSiteType" runat="server" Title="Site Type">
				<w:DropDownItem ID="ddiAddress" runat="server" Text="Address" Value="address" />
				<w:DropDownItem ID="ddiParcel" runat="server" Text="Parcel" Value="parcel" />
				<w:DropDownItem ID="ddiProperty" runat="server" Text="Property" Value="property" />
			</w:DropDownBox>
			<w:Button ID="btSiteType" runat="server" Text="Change Site Type" Event="OnSelectSiteRule" />
			<w:Label ID="lbAssetDisable" runat="server" />
			<w:UserControlContainer ID="ctlInfo" runat="server" />
			<w:MapDrawer ID="mdAddressGIS" runat="server" />
		</w:GroupBox>
		<w:Grid ID="grLinkSite" runat="server" Title="Linked Sites" Bind="ProjectApplication.LinkedSites" KeyBind="AssociatedPropertyKey">
			<w:GridColumn ID="gcLinkType" runat="server" Title="Kind" Bind="Type" />
			<w:GridColumn ID="gcLinkAddress" runat="server" Title="Address" Bind="Address.FullAddress" />
			<w:GridColumn ID="gcLinkParcel" runat="server" Title="Parcel ID" Bind="Parcel.ParcelID" />
			<w:GridColumn ID="gcLinkProperty" runat="server" Title="Property ID" Bind="Property.PropertyID" />
		</w:Grid>
		<w:Grid ID="grAssocProp" runat="server" Title="Associated Sites" Bind="ProjectApplication.AssociatedProperties" KeyBind="AssociatedPropertyKey" AddEvent="OnAssocPropAdd" ChangeEvent="OnAssocPropChange" DeleteEvent="OnAssocPropDelete">
			<w:GridColumn ID="gcAssocType" runat="server" Title="Kind" Bind="Type" />
			<w:GridColumn ID="gcAssocAddress" runat="server" Title="Address" Bind="Address.FullAddress" />
			<w:GridColumn ID="gcAssocParcel" runat="server" Title="Parcel ID" Bind="Parcel.ParcelID" />
			<w:GridColumn ID="gcAssocProperty" runat="server" Title="Property ID" Bind="Property.PropertyID" />
			<w:GridColumn ID="gcAssocRelationship" runat="server" Title="Relationship" Bind="SiteRelationship.Code" />
			<w:GridColumn ID="gcAssocStatus" runat="server" Title="Status" Bind="SiteStatus.Code" />
			<w:GridColumn ID="gcAssocLinked" runat="server" Title="Linked" Bind="isLinkedLocation" />
		</w:Grid>
	</form>
</body>
</html>
