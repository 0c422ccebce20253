<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjApplViewerAddress" %>
<w:GroupBox ID="gbProperty" runat="server" Title="Site">
	<w:UserControlContainer ID="uccAddress" runat="server" />
	<w:EditBox ID="ebParcel" runat="server" Title="Parcel ID" ReadOnly="true" Bind="ProjectApplication.Parcel.ParcelID" />
	<w:EditBox ID="ebProperty" runat="server" Title="Property ID" ReadOnly="true" Bind="ProjectApplication.Property.PropertyID" />
	<w:EditBox ID="ebLocation" runat="server" Title="Location" ReadOnly="true" Bind="ProjectApplication.Location" />
</w:GroupBox>
<w:Grid ID="grAssocProp" runat="server" Title="Associated Sites" Bind="ProjectApplication.AssociatedProperties" KeyBind="AssociatedPropertyKey">
	<w:GridColumn ID="gcSiteAddress" runat="server" Title="Address" Bind="Address.FullAddress" />
	<w:GridColumn ID="gcSiteParcel" runat="server" Title="Parcel ID" Bind="Parcel.ParcelID" />
</w:Grid>
