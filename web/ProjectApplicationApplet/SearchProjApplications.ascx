<%@ Control Language="C#" Inherits="Welririx.CDR.Project.SearchProjApplications" %>
<w:NavigationBar ID="nbSearchProjAppl" runat="server" Title="Search Project Applications">
	<w:Button ID="Button1" runat="server" Text="Search" Event="PerformSearch" />
	<w:Button ID="Button2" runat="server" Text="Clear" Event="OnClickClear" />
	<w:Button ID="Button3" runat="server" Text="Delete" Event="OnDeleteApplication" />
</w:NavigationBar>
<w:TabPane ID="gdSearchTabPane" runat="server">
	<w:TabPage ID="Search" runat="server" Title="Search">
		<w:GroupBox ID="gbProjectApplication" runat="server" Title="Project Application">
			<w:EditBox ID="ebApNumber" runat="server" Title="A/P #" Bind="ProjectApplication.ApplicationNumber" />
			<w:EditBox ID="ebApplType" runat="server" Title="Application Type" Bind="ProjectApplication.ApplicationType.ApplicationType" />
			<w:EditBox ID="ebProjectName" runat="server" Title="Project/Phase" Bind="ProjectApplication.ProjectPhaseName" />
			<w:EditBox ID="ebPlanSubDivEditBox" runat="server" Title="Subdivision" Bind="ProjectApplication.SubDivision.Code" />
			<w:EditBox ID="ebGroupName" runat="server" Title="Group" Bind="ProjectApplication.Application.ApplicationGroupLinks.ApplicationGroup.ApplicationGroupName" PopupEvent="OnGroupNamePopup" />
			<w:EditBox ID="ebPlanNoEditBox" runat="server" Title="Planning A/P" Bind="ProjectApplication.PlanningProjectApplications.PlanningApplication.PlanningApplicationKey" PopupEvent="PlanningApplicationsPopup" />
		</w:GroupBox>
		<w:GroupBox ID="gbJobApplication" runat="server" Title="Job">
			<w:EditBox ID="ebWorkType" runat="server" Title="Work Type" Bind="ProjectApplication.WorkType.Code" PopupEvent="OnWorkTypePopup" />
			<w:EditBox ID="ebOccupancyType" runat="server" Title="Occupancy Type" Bind="ProjectApplication.OccupancyType.Code" PopupEvent="OnOccupancyTypePopup" />
			<w:EditBox ID="ebPriority" runat="server" Title="Priority" Bind="ProjectApplication.Priority.Code" />
		</w:GroupBox>
		<w:GroupBox ID="gbSite" runat="server" Title="Site">
			<w:DropDownBox ID="ddbLocationType" runat="server" Title="Location">
				<w:DropDownItem ID="ddiPrimary" runat="server" Text="Primary and associated" Value="Y" />
				<w:DropDownItem ID="ddiAssociated" runat="server" Text="Associated only" Value="N" />
			</w:DropDownBox>
			<w:EditBox ID="ebParcel" runat="server" Title="Parcel ID" PopupEvent="OnParcelPopup" />
			<w:EditBox ID="ebProperty" runat="server" Title="Property ID" PopupEvent="OnPropertyPopup" />
			<w:UserControlContainer ID="uccAddress" runat="server" Moniker="Welririx.Property.AddressSearchApplet" />
			<w:AssetControl ID="assetControl" runat="server" />
		</w:GroupBox>
		<w:GroupBox ID="gbAppEmp" runat="server" Title="Applicant">
			<w:DropDownBox ID="ddbApplicantType" runat="server" Title="Applicant Type">
				<w:DropDownItem ID="ddiNone" runat="server" Text="" Value="0" />
				<w:DropDownItem ID="ddiPropertyOwner" runat="server" Text="Property Owner" Value="1" />
				<w:DropDownItem ID="ddiContractor" runat="server" Text="Contractor" Value="3" />
				<w:DropDownItem ID="ddiOtherContact" runat="server" Text="Other Contact" Value="2" />
			</w:DropDownBox>
			<w:CheckBox ID="cbPrimaryOnly" runat="server" Text="Primary only" />
			<w:EditBox ID="ebLastName" runat="server" Title="Last Name" Bind="ProjectApplication.Applicants.Contact.Identity.LastName" />
			<w:EditBox ID="ebFirstName" runat="server" Title="First Name" Bind="ProjectApplication.Applicants.Contact.Identity.FirstName" />
			<w:EditBox ID="ebCapacityType" runat="server" Title="Capacity" Bind="ProjectApplication.Applicants.Capacity.Code" />
		</w:GroupBox>
		<w:GroupBox ID="gbMilestoneStatus" runat="server" Title="Milestone and Status">
			<w:EditBox ID="ebMilestsone" runat="server" Title="Milestone" Bind="ProjectApplication.ProcessState.Code" PopupEvent="OnMileStonePopup" />
			<w:DropDownBox ID="SearchCombo_ddbApplStatus" runat="server" Title="Status" Bind="ProjectApplication.ProjectApplicationStatus.Code">
				<w:DropDownItem ID="ddiAnyStatus" runat="server" Text="" Value="" />
			</w:DropDownBox>
			<w:EditBox ID="ebApplStatus" runat="server" Title="Status (by type)" Bind="ProjectApplication.ProjectApplicationStatus.Code" PopupEvent="OnApplicationStatusPopup" />
			<w:SearchRange ID="srProcessedDate" runat="server" Title="Processed" Bind="ProjectApplication.ApplicationDateTime" />
			<w:SearchRange ID="srCOOApprovedDate" runat="server" Title="Approved" Bind="ProjectApplication.ApprovedDateTime" />
			<w:SearchRange ID="srTempCOOIssuedDate" runat="server" Title="Temp. COO Issued" Bind="ProjectApplication.TempCOOIssuedDateTime" />
			<w:SearchRange ID="srCOODate" runat="server" Title="COO Issued" Bind="ProjectApplication.COOIssuedDateTime" />
			<w:SearchRange ID="srFinalizedDate" runat="server" Title="Finalized" Bind="ProjectApplication.FinalizedDateTime" />
			<w:SearchRange ID="srExpireDate" runat="server" Title="Expires" Bind="ProjectApplication.ExpireDateTime" />
		</w:GroupBox>
	</w:TabPage>
	<w:TabPage ID="List" runat="server" Title="List">
		<w:Grid ID="gdSearch" runat="server" Title="Project Applications" KeyBind="ProjectApplication.ProjectApplicationKey" OpenEvent="OnOpen" InfoViewer="Welririx.CDR.Project.ProjApplicationViewerApplet">
			<w:GridColumn ID="gcApplKey" runat="server" Bind="ProjectApplication.ProjectApplicationKey" Hidden="true" />
			<w:GridColumn ID="gcApTypeKey" runat="server" Bind="ProjectApplication.ApplicationType.ApplicationTypeKey" Hidden="true" />
			<w:GridColumn ID="gcAPNo" runat="server" Title="A/P #" Bind="ProjectApplication.ApplicationNumber" />
			<w:GridColumn ID="gcProjPhaseName" runat="server" Title="Project/Phase" Bind="ProjectApplication.ProjectPhaseName" />
			<w:GridColumn ID="gcApplicationType" runat="server" Title="Type" Bind="ProjectApplication.ApplicationType.ApplicationType" />
			<w:GridColumn ID="gcStatus" runat="server" Title="Status" Bind="ProjectApplication.ProjectApplicationStatus.Code" />
			<w:GridColumn ID="gcProcessState" runat="server" Title="Milestone" Bind="ProjectApplication.ProcessState.Code" />
			<w:GridColumn ID="gcAddress" runat="server" Title="Address" Bind="ProjectApplication.Address.FullAddress" />
			<w:GridColumn ID="gcLocation" runat="server" Title="Location" Bind="ProjectApplication.Location" />
			<w:GridColumn ID="gcProcessDate" runat="server" Title="Processed" Bind="ProjectApplication.ApplicationDateTime" />
			<w:GridColumn ID="gcApprovedDate" runat="server" Title="Approved" Bind="ProjectApplication.ApprovedDateTime" />
			<w:GridColumn ID="gcTempCOODate" runat="server" Title="Temp. COO" Bind="ProjectApplication.TempCOOIssuedDateTime" />
			<w:GridColumn ID="gcCOODate" runat="server" Title="COO" Bind="ProjectApplication.COOIssuedDateTime" />
			<w:GridColumn ID="gcFinalDate" runat="server" Title="Finalized" Bind="ProjectApplication.FinalizedDateTime" />
			<w:MenuCommand ID="mcDeleteApplication" runat="server" Text="Delete Application" Event="OnDeleteApplication" />
			<w:MenuCommand ID="mcChangeSiteProperty" runat="server" Text="Change Sites" Event="OnChangeSitePropertyInfo" />
			<w:MenuCommand ID="mcChangeApplicationInfo" runat="server" Text="Change Job Description" Event="OnChangeAPInfo" />
			<w:MenuCommand ID="mcChangeApplicants" runat="server" Text="Change Applicants" Event="OnChangeApplicants" />
			<w:MenuCommand ID="mcChangeStatusState" runat="server" Text="Change Status and Milestone" Event="OnChangeStatusState" />
			<w:MenuCommand ID="mcChangePlanningConditions" runat="server" Text="Change Planning Conditions" Event="OnChangePlanningConditions" />
			<w:MenuCommand ID="mcAddToGroup" runat="server" Text="Add to Group" Event="OnAddToGroup" />
			<w:MenuCommand ID="mcRemoveFromGroup" runat="server" Text="Remove from Group" Event="OnRemoveFromGroup" />
			<w:MenuCommand ID="mcSetParent" runat="server" Text="Set Parent" Event="OnSetParent" />
			<w:MenuCommand ID="mcSetPlan" runat="server" Text="Link to Planning Application" Event="OnSetPlan" />
			<w:MenuCommand ID="mcCopyPlanningCondition" runat="server" Text="Copy Plan Copy Conditions" Event="OnCopyPlanningConditions" />
			<w:MenuCommand ID="mcCreateProjReview" runat="server" Text="Create Review" Event="OnCreateReview" />
			<w:MenuCommand ID="mcCreateInspection" runat="server" Text="Create Inspection" Event="OnCreateInspection" />
		</w:Grid>
	</w:TabPage>
</w:TabPane>
