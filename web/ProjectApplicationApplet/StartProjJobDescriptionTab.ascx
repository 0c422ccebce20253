<%@ Control Language="C#" %>
<w:GroupBox ID="gbEstimate" runat="server" Title="Valuation">
	<w:EditBox ID="ebEstimateName" runat="server" Title="Job Estimation" PopupEvent="OnEstimationPopup" />
	<w:Button ID="btEstimateName" runat="server" Text="Apply" Event="OnEstimationChange" />
	<w:EditBox ID="SquareFtEditBox" runat="server" Title="Area" Bind="ProjectApplication.BuildingArea" />
	<w:EditBox ID="UnitOfMeasureEditBox" runat="server" Title="Unit" Bind="ProjectApplication.AreaSizeUnitOfMeasure.Code" />
	<w:EditBox ID="SizeDescriptionEditBox" runat="server" Title="Size Description" Bind="ProjectApplication.ProjectSizeDescription" />
	<w:EditBox ID="DeclaredValEditBox" runat="server" Title="Declared Valuation" Bind="ProjectApplication.DeclaredValuation" />
	<w:EditBox ID="ebCalculatedVal" runat="server" Title="Calculated Valuation" Bind="ProjectApplication.CalculatedValuation" />
</w:GroupBox>
<w:GroupBox ID="gbJob" runat="server" Title="Job">
	<w:EditBox ID="WorkTypeEditBox" runat="server" Title="Work Type" Bind="ProjectApplication.WorkType.Code" PopupEvent="OnWorkTypePopup" />
	<w:EditBox ID="OccupancyTypeEditBox" runat="server" Title="Occupancy Type" Bind="ProjectApplication.OccupancyType.Code" PopupEvent="OnOccupancyTypePopup" />
	<w:EditBox ID="PhaseNameEditBox" runat="server" Title="Project/Phase" Bind="ProjectApplication.ProjectPhaseName" />
	<w:EditBox ID="PhaseNumberEditBox" runat="server" Title="Phase No." Bind="ProjectApplication.PhaseNumber" />
	<w:EditBox ID="SubdivisionEditBox" runat="server" Title="Subdivision" Bind="ProjectApplication.SubDivision.Code" />
	<w:EditBox ID="PriorityEditBox" runat="server" Title="Priority" Bind="ProjectApplication.Priority.Code" />
	<w:EditBox ID="LocationEditBox" runat="server" Title="Location" Bind="ProjectApplication.Location" />
</w:GroupBox>
<w:GroupBox ID="gbPlans" runat="server" Title="Plans">
	<w:EditBox ID="NoOfPlanEditBox" runat="server" Title="No. of Plans" Bind="ProjectApplication.NumberOfProjects" />
	<w:Button ID="btPlanCopies" runat="server" Text="Make Plan Copies" Event="OnChangeNumberOfPlanCopies" />
	<w:TextButton ID="lChangeCopyInfo" runat="server" Text="Change copy information" Event="OnCopyInfo" />
	<w:EditBox ID="NoOfPgEditBox" runat="server" Title="No. of Pages" Bind="ProjectApplication.NumberOfPages" />
</w:GroupBox>
<w:GroupBox ID="gbComments" runat="server" Title="Description of Work">
	<w:HTMLComments ID="HTMLDescOfWork" runat="server" Bind="ProjectApplication.Comments" />
</w:GroupBox>
