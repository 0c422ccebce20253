<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjApplicationsPopup" %>
<w:NavigationBar ID="nbSearchProjAppl" runat="server" Title="Lookup Applications">
	<w:Button ID="button1" runat="server" Text="Search" Event="PerformSearch" />
	<w:Button ID="button2" runat="server" Text="Clear" Event="ClearForm" />
	<w:Button ID="button3" runat="server" Text="Cancel" Event="OnCancel" />
</w:NavigationBar>
<w:GroupBox ID="gbSearchCriteria" runat="server" Title="Search Criteria">
	<w:EditBox ID="ebApNumber" runat="server" Title="A/P #" Bind="ProjectApplication.ApplicationNumber" />
	<w:EditBox ID="ebApplType" runat="server" Title="Application Type" Bind="ProjectApplication.ApplicationType.ApplicationType" />
	<w:EditBox ID="ebPhaseName" runat="server" Title="Project/Phase" Bind="ProjectApplication.ProjectPhaseName" />
	<w:EditBox ID="ebGroupName" runat="server" Title="Group" Bind="ProjectApplication.Application.ApplicationGroupLinks.ApplicationGroup.ApplicationGroupName" PopupEvent="OnGroupNamePopup" />
	<w:EditBox ID="ebWorkType" runat="server" Title="Work Type" Bind="ProjectApplication.WorkType.Code" PopupEvent="OnWorkTypePopup" />
	<w:EditBox ID="ebOccupancyType" runat="server" Title="Occupancy Type" Bind="ProjectApplication.OccupancyType.Code" PopupEvent="OnOccupancyTypePopup" />
	<w:EditBox ID="ebPriority" runat="server" Title="Priority" Bind="ProjectApplication.Priority.Code" />
	<w:EditBox ID="ebProcessState" runat="server" Title="Milestone" Bind="ProjectApplication.ProcessState.Code" />
	<w:EditBox ID="ebApplStatus" runat="server" Title="Status" Bind="ProjectApplication.ProjectApplicationStatus.Code" PopupEvent="OnApplicationStatusPopup" />
	<w:DropDownBox ID="ddbApplicantType" runat="server" Title="Applicant Type">
		<w:DropDownItem ID="ddiApplicantTypeNone" runat="server" Text="" Value="" />
		<w:DropDownItem ID="ddiOwner" runat="server" Text="Property Owner" Value="1" />
		<w:DropDownItem ID="ddiContractor" runat="server" Text="Contractor" Value="3" />
		<w:DropDownItem ID="ddiDesignPro" runat="server" Text="Design Professional" Value="4" />
	</w:DropDownBox>
	<w:EditBox ID="ebLastName" runat="server" Title="Last Name" Bind="ProjectApplication.Applicants.Contact.Identity.LastName" />
	<w:EditBox ID="ebFirstName" runat="server" Title="First Name" Bind="ProjectApplication.Applicants.Contact.Identity.FirstName" />
	<w:EditBox ID="ebCapacityType" runat="server" Title="Capacity" Bind="ProjectApplication.Applicants.Capacity.Code" />
	<w:DropDownBox ID="ddbLocationType" runat="server" Title="Location">
		<w:DropDownItem ID="ddiPrimary" runat="server" Text="Primary and associated" Value="Y" />
		<w:DropDownItem ID="ddiAssociated" runat="server" Text="Associated only" Value="N" />
	</w:DropDownBox>
	<w:EditBox ID="ebParcel" runat="server" Title="Parcel ID" PopupEvent="OnParcelPopup" />
	<w:EditBox ID="ebProperty" runat="server" Title="Property ID" PopupEvent="OnPropertyPopup" />
	<w:UserControlContainer ID="uccPopupAddr" runat="server" Moniker="Welririx.Property.AddressSearchApplet" />
	<w:AssetControl ID="assetControl" runat="server" />
</w:GroupBox>
<w:SearchGridLayout ID="SearchGridLayout1" runat="server">
	<w:Grid ID="gdSearch" runat="server" Title="Applications" KeyBind="ProjectApplication.ApplicationNumber" OpenEvent="OnSelect" SingleSelect="true">
		<w:GridColumn ID="gcApplKey" runat="server" Bind="ProjectApplication.ProjectApplicationKey" Hidden="true" />
		<w:GridColumn ID="gridColumn1" runat="server" Title="A/P #" Bind="ProjectApplication.ApplicationNumber" />
		<w:GridColumn ID="gridColumn2" runat="server" Title="Type" Bind="ProjectApplication.ApplicationType.ApplicationType" />
		<w:GridColumn ID="gridColumn4" runat="server" Title="Project/Phase" Bind="ProjectApplication.ProjectPhaseName" />
		<w:GridColumn ID="gridColumn3" runat="server" Title="Status" Bind="ProjectApplication.ProjectApplicationStatus.Code" />
		<w:GridColumn ID="gridColumn5" runat="server" Title="Milestone" Bind="ProjectApplication.ProcessState.Code" />
		<w:GridColumn ID="gridColumn6" runat="server" Title="Address" Bind="ProjectApplication.Address.FullAddress" />
		<w:GridColumn ID="gridColumn10" runat="server" Title="Location" Bind="ProjectApplication.Location" />
	</w:Grid>
</w:SearchGridLayout>
