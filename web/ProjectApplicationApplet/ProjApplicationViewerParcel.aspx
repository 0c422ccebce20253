<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjApplicationViewerParcel" %>
<!DOCTYPE html>
<html>
<head>
	<title>Application Viewer</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmParcel" runat="server">
		<w:NavigationBar ID="nbProjApplViewer" runat="server" Title="Application" />
		<w:GroupBox ID="gbApplInfo" runat="server" Title="Application">
			<w:EditBox ID="ebAPNo" runat="server" Title="A/P #" ReadOnly="true" Bind="ProjectApplication.ApplicationNumber" />
			<w:EditBox ID="ebApplicationType" runat="server" Title="Type" ReadOnly="true" Bind="ProjectApplication.ApplicationType.ApplicationType" />
			<w:EditBox ID="ebApplTypeDesc" runat="server" ReadOnly="true" Bind="ProjectApplication.ApplicationType.Description" />
			<w:EditBox ID="ebApplicationName" runat="server" Title="Project/Phase" ReadOnly="true" Bind="ProjectApplication.ProjectPhaseName" />
			<w:EditBox ID="ebWorkType" runat="server" Title="Work type" ReadOnly="true" Bind="ProjectApplication.WorkType.Code" />
			<w:EditBox ID="ebWorkTypeDesc" runat="server" ReadOnly="true" Bind="ProjectApplication.WorkType.Description" />
			<w:EditBox ID="ebOccupancyType" runat="server" Title="Occupancy type" ReadOnly="true" Bind="ProjectApplication.OccupancyType.Code" />
			<w:EditBox ID="ebOccupancyTypeDesc" runat="server" ReadOnly="true" Bind="ProjectApplication.OccupancyType.Description" />
			<w:EditBox ID="ebPriority" runat="server" Title="Priority" ReadOnly="true" Bind="ProjectApplication.Priority.Code" />
			<w:EditBox ID="ebPriorityDesc" runat="server" ReadOnly="true" Bind="ProjectApplication.Priority.Description" />
			<w:EditBox ID="ebProjectArea" runat="server" Title="Building area" ReadOnly="true" Bind="ProjectApplication.BuildingArea" />
			<w:EditBox ID="ebNoOfPlans" runat="server" Title="Plans" ReadOnly="true" Bind="ProjectApplication.NumberOfPlans" />
			<w:EditBox ID="ebNoOfPages" runat="server" Title="Pages" ReadOnly="true" Bind="ProjectApplication.NumberOfPages" />
			<w:EditBox ID="ebDeclaredValuation" runat="server" Title="Declared valuation" ReadOnly="true" Bind="ProjectApplication.DeclaredValuation" />
			<w:EditBox ID="ebWorkDesc" runat="server" Title="Work description" ReadOnly="true" Bind="ProjectApplication.WorkDescription" />
		</w:GroupBox>
		<w:GroupBox ID="ivpProperty" runat="server" Title="Site">
			<w:EditBox ID="ebParcelID" runat="server" Title="Parcel ID" ReadOnly="true" Bind="ProjectApplication.Parcel.ParcelID" />
			<w:EditBox ID="ebLocation" runat="server" Title="Location" ReadOnly="true" Bind="ProjectApplication.Location" />
		</w:GroupBox>
		<w:GroupBox ID="gbStatus" runat="server" Title="Status">
			<w:EditBox ID="ebProcessStatus" runat="server" Title="Status" ReadOnly="true" Bind="ProjectApplication.ProjectApplicationStatus.Code" />
			<w:EditBox ID="ebProcessStatusDesc" runat="server" ReadOnly="true" Bind="ProjectApplication.ProjectApplicationStatus.Description" />
			<w:EditBox ID="ebState" runat="server" Title="Milestone" ReadOnly="true" Bind="ProjectApplication.ProcessState.Code" />
			<w:EditBox ID="ebAPExpires" runat="server" Title="Expires" ReadOnly="true" Bind="ProjectApplication.ExpireDateTime" />
		</w:GroupBox>
		<w:GroupBox ID="gbApplicants" runat="server" Title="Applicants">
			<w:Grid ID="gApplicants" runat="server" Bind="ProjectApplication.Applicants" KeyBind="ApplicantKey">
				<w:GridColumn ID="gcApplicantCoName" runat="server" Title="Last name" Bind="Contact.Identity.LastName" />
				<w:GridColumn ID="gcApplicantCapacity" runat="server" Title="Capacity" Bind="Capacity.Code" />
				<w:GridColumn ID="gcPrimaryApplicant" runat="server" Title="Primary" Bind="IsPrimaryApplicant" />
			</w:Grid>
		</w:GroupBox>
		<w:GroupBox ID="gbReviews" runat="server" Title="Reviews">
			<w:Grid ID="gReviews" runat="server" Bind="ProjectApplication.Reviews" KeyBind="ReviewKey">
				<w:GridColumn ID="gcReviewType" runat="server" Title="Review" Bind="ReviewType" />
				<w:GridColumn ID="gcReviewStatus" runat="server" Title="Status" Bind="Status" />
			</w:Grid>
		</w:GroupBox>
		<w:GroupBox ID="gbInspections" runat="server" Title="Inspections">
			<w:Grid ID="gInspections" runat="server" Bind="ProjectApplication.Inspections" KeyBind="InspectionKey">
				<w:GridColumn ID="gcInspectionType" runat="server" Title="Inspection" Bind="InspectionType" />
				<w:GridColumn ID="gcInspectionStatus" runat="server" Title="Status" Bind="Status" />
			</w:Grid>
		</w:GroupBox>
		<w:GroupBox ID="gbConditions" runat="server" Title="Conditions">
			<w:Grid ID="gConditions" runat="server" Bind="ProjectApplication.Conditions" KeyBind="ConditionKey">
				<w:GridColumn ID="gcCondType" runat="server" Title="Condition" Bind="ConditionType.Code" />
				<w:GridColumn ID="gcCondComments" runat="server" Title="Comments" Bind="Comments" />
			</w:Grid>
		</w:GroupBox>
		<w:GroupBox ID="gbEmployee" runat="server" Title="Employees">
			<w:Grid ID="gEmployees" runat="server" Bind="ProjectApplication.Employees" KeyBind="ProjectEmployeeKey">
				<w:GridColumn ID="gcEmployeeName" runat="server" Title="Name" Bind="Employee.Name" />
				<w:GridColumn ID="gcEmployeeRole" runat="server" Title="Role" Bind="Role" />
			</w:Grid>
		</w:GroupBox>
		<w:GroupBox ID="gbLog" runat="server" Title="Event Log">
			<w:Grid ID="gEventLog" runat="server" Bind="ProjectApplication.Logs" KeyBind="LogKey">
				<w:GridColumn ID="gcLogDate" runat="server" Title="Date" Bind="LogDateTime" />
				<w:GridColumn ID="gcLogComments" runat="server" Title="Comments" Bind="Comments" />
			</w:Grid>
		</w:GroupBox>
		<w:AttachmentsCtl ID="AttachmentsCtl1" runat="server" Title="Attachments" />
	</form>
</body>
</html>
