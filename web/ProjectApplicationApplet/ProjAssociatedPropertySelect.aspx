<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head>
	<title>Select an Associated Site</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmProjAssociatedPropertySelect" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Select an Associated Site">
			<w:Button ID="btnSave" runat="server" Text="Select" Event="OnSiteSelect" />
			<w:Button ID="btnCancel" runat="server" Text="Cancel" Event="OnSiteClosed" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Site">
			<w:DropDownBox ID="ddbSiteType" runat="server" Title="Site Type">
				<w:DropDownItem ID="ddiAddress" runat="server" Text="Address" Value="address" />
				<w:DropDownItem ID="ddiParcel" runat="server" Text="Parcel" Value="parcel" />
				<w:DropDownItem ID="ddiProperty" runat="server" Text="Property" Value="property" />
			</w:DropDownBox>
			<w:Button ID="btSiteType" runat="server" Text="Change Site Type" Event="OnSelectSiteTypeRule" />
			<w:EditBox ID="ebRelationship" runat="server" Title="Relationship" Bind="AssociatedProperty.SiteRelationship.Code" />
			<w:EditBox ID="ebStatus" runat="server" Title="Status" Bind="AssociatedProperty.SiteStatus.Code" />
			<w:EditBox ID="ebStart" runat="server" Title="From" Bind="AssociatedProperty.StartDateTime" DataType="Date" />
			<w:EditBox ID="ebEnd" runat="server" Title="To" Bind="AssociatedProperty.EndDateTime" DataType="Date" />
			<w:Label ID="labelComments" runat="server" Text="Comments" />
			<w:HTMLComments ID="htmlComments" runat="server" Bind="AssociatedProperty.Comments" />
		</w:GroupBox>
		<w:UserControlContainer ID="ctlInfo" runat="server" />
	</form>
</body>
</html>
