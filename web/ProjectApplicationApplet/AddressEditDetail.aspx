<%@ Page Language="C#" Inherits="Welririx.CDR.Project.AddressEditDetail" %>
<%@ Register TagPrefix="p" Namespace="Welririx.Property" Assembly="Welririx" %>
<!DOCTYPE html>
<html>
<head>
	<title>Application Type and Site</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmAddressEditDetail" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Application Type and Site">
			<w:MenuCommand ID="menuView" runat="server" Text="View" Event="OnApplicationInfoViewer" />
			<w:MenuCommand ID="mcSelectProperty" runat="server" Text="Select Property" Event="PropertyIDPopupSearch" />
			<w:MenuCommand ID="mcShowVicinity" runat="server" Text="Fill Associated Sites" Event="OnFillAssociatedProperties" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Application">
			<w:EditBox ID="APTypeEditBox" runat="server" Title="Application Type" Bind="ProjectApplication.ApplicationType.ApplicationType" PopupEvent="APTypePopupSearch" />
			<w:Button ID="btnStartInfo" runat="server" Text="Procedures" Event="OpenStartInstructions" />
			<w:Button ID="button1" runat="server" Text="Cancel" Event="OnAddressEditCancel" />
		</w:GroupBox>
		<p:AddressControl ID="uccProjApplicationAddress" runat="server" Bind="ProjectApplication.Address" Title="Address">
		</p:AddressControl>
		<w:UCCBindOverride ID="uccProjAddrBindOverride" runat="server" Bind="ProjectApplication.Address" />
		<w:GroupBox ID="gbAddress" runat="server" Title="Addresses">
			<w:Grid ID="gAddressesGrid" runat="server" Bind="ProjectApplication.AssociatedProperties" KeyBind="AssociatedPropertyKey">
				<w:GridColumn ID="gcAddress" runat="server" Title="Address" Bind="Address.FullAddress" />
			</w:Grid>
		</w:GroupBox>
		<w:GroupBox ID="gbParcel" runat="server" Title="Parcels">
			<w:Grid ID="gParcelsGrid" runat="server" Bind="ProjectApplication.AssociatedProperties" KeyBind="AssociatedPropertyKey">
				<w:GridColumn ID="gcParcel" runat="server" Title="Parcel ID" Bind="Parcel.ParcelID" />
			</w:Grid>
		</w:GroupBox>
		<w:MapDrawer ID="mdAddressGIS" runat="server" />
	</form>
</body>
</html>
