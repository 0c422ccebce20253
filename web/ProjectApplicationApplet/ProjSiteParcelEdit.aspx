<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjSiteParcelEdit" %>
<!DOCTYPE html>
<html>
<head>
	<title>Project Application Parcel</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmProjSiteParcelEdit" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Project Application Parcel" />
		<w:GroupBox ID="GroupBox1" runat="server" Title="Application">
			<w:EditBox ID="APTypeEditBox" runat="server" Title="Application Type" Bind="ProjectApplication.ApplicationType.ApplicationType" PopupEvent="APTypePopupSearch" />
			<w:EditBox ID="ParcelIDEditBox" runat="server" Title="Parcel ID" Bind="ProjectApplication.Parcel.ParcelID" PopupEvent="OnParcelPopup" />
			<w:EditBox ID="PLocationEditBox" runat="server" Title="Location" Bind="ProjectApplication.Location" />
			<w:Button ID="button1" runat="server" Text="Apply" Event="OnParcelIDChanged" />
		</w:GroupBox>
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
	</form>
</body>
</html>
