<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjBrowserInfo" %>
<w:NavigationBar ID="nbBrowserInfo" runat="server" Title="Application Browser Information">
	<w:Button ID="btnViewer" runat="server" Text="Application Viewer" Event="OnProjectApplViewer" />
	<w:Button ID="btnClose" runat="server" Text="Close" Event="OnCloseWindow" />
</w:NavigationBar>
<w:GroupBox ID="gbApplication" runat="server" Title="Application">
	<w:EditBox ID="ebAPNo" runat="server" Title="A/P #" Bind="ProjectApplication.ApplicationNumber" ReadOnly="true" />
	<w:EditBox ID="ebAPType" runat="server" Title="Type" Bind="ProjectApplication.ApplicationType.ApplicationType" ReadOnly="true" />
	<w:HTMLComments ID="hcComments" runat="server" Title="Description of the work" Bind="ProjectApplication.Comments" ReadOnly="true" />
</w:GroupBox>
<w:GroupBox ID="gbSite" runat="server" Title="Site">
	<w:EditBox ID="ebAddress" runat="server" Title="Address" Bind="ProjectApplication.Address.FullAddress" ReadOnly="true" />
	<w:EditBox ID="ebParcel" runat="server" Title="Parcel ID" Bind="ProjectApplication.Parcel.ParcelID" ReadOnly="true" />
	<w:EditBox ID="ebProperty" runat="server" Title="Property ID" Bind="ProjectApplication.Property.PropertyID" ReadOnly="true" />
	<w:EditBox ID="ebLocation" runat="server" Title="Location" Bind="ProjectApplication.Location" ReadOnly="true" />
</w:GroupBox>
<w:GroupBox ID="gbProcStatus" runat="server" Title="Milestone and Status">
	<w:EditBox ID="ebState" runat="server" Title="Milestone" Bind="ProjectApplication.ProcessState.Code" ReadOnly="true" />
	<w:EditBox ID="ebProcessStatus" runat="server" Title="Status" Bind="ProjectApplication.ProjectApplicationStatus.Code" ReadOnly="true" />
</w:GroupBox>
<w:GroupBox ID="gbStatusDates" runat="server" Title="Dates">
	<w:EditBox ID="ebProcessed" runat="server" Title="Processed" Bind="ProjectApplication.ApplicationDateTime" ReadOnly="true" />
	<w:EditBox ID="ebApproved" runat="server" Title="Approved" Bind="ProjectApplication.ApprovedDateTime" ReadOnly="true" />
	<w:EditBox ID="ebTempCOODttm" runat="server" Title="Temporary COO" Bind="ProjectApplication.TempCOOIssuedDateTime" ReadOnly="true" />
	<w:EditBox ID="ebCOODttm" runat="server" Title="COO" Bind="ProjectApplication.COOIssuedDateTime" ReadOnly="true" />
	<w:EditBox ID="ebFinalDttm" runat="server" Title="Finalized" Bind="ProjectApplication.FinalizedDateTime" ReadOnly="true" />
	<w:EditBox ID="ebExpireDttm" runat="server" Title="Expires" Bind="ProjectApplication.ExpireDateTime" ReadOnly="true" />
</w:GroupBox>
<w:Grid ID="gStatus" runat="server" Title="Status Changes" Bind="ProjectApplication.StatusLogs" KeyBind="StatusLogKey">
	<w:GridColumn ID="gcLogDate" runat="server" Title="Date" Bind="LogDateTime" />
	<w:GridColumn ID="gcOldStatus" runat="server" Title="From Status" Bind="OldStatus.Code" />
	<w:GridColumn ID="gcNewStatus" runat="server" Title="To Status" Bind="NewStatus.Code" />
	<w:GridColumn ID="gcNewState" runat="server" Title="Milestone" Bind="NewProcessState.Code" />
	<w:GridColumn ID="gcUser" runat="server" Title="By" Bind="UserName" />
</w:Grid>
