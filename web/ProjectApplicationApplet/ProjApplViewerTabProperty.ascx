<%@ Control Language="C#" %>
<w:Grid ID="grAssocProp" runat="server" Title="Associated Sites" Bind="ProjectApplication.AssociatedProperties" KeyBind="AssociatedPropertyKey" AddEvent="OnAssocPropAdd" ChangeEvent="OnAssocPropChange" DeleteEvent="OnAssocPropDelete" SingleSelect="true">
	<w:GridColumn ID="gcSiteType" runat="server" Title="Kind" Bind="Type" />
	<w:GridColumn ID="gcSiteAddress" runat="server" Title="Address" Bind="Address.FullAddress" />
	<w:GridColumn ID="gcSiteParcel" runat="server" Title="Parcel ID" Bind="Parcel.ParcelID" />
	<w:GridColumn ID="gcSiteProperty" runat="server" Title="Property ID" Bind="Property.PropertyID" />
	<w:GridColumn ID="gcSiteRelationship" runat="server" Title="Relationship" Bind="SiteRelationship.Code" />
	<w:GridColumn ID="gcSiteStatus" runat="server" Title="Status" Bind="SiteStatus.Code" />
	<w:GridColumn ID="gcSiteLinked" runat="server" Title="Linked" Bind="isLinkedLocation" />
	<w:MenuCommand ID="mcFillAssociated" runat="server" Text="Fill from the primary site" Event="OnFillAssociatedProperties" />
</w:Grid>
<w:TabPane ID="tpSiteRecords" runat="server">
	<w:TabPage ID="tpgSiteApplications" runat="server" Title="Applications at the address" Moniker="Welririx.CDR.Project.ProjAPInfoExternalApplet" Method="DMTabProjAppAddr" KeyBind="ProjectApplication.Address.AddressKey" />
</w:TabPane>
