<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjChangeMultiAPInfo" %>
<!DOCTYPE html>
<html>
<head>
	<title>Change Application Information</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmProjChangeMultiAPInfo" runat="server">
		<w:NavigationBar ID="nbProjApplicationEdit" runat="server" Title="Change Job Description of the Selected Applications">
			<w:Button ID="button1" runat="server" Text="Save" Event="OnProjChangeAPInfoSave" />
			<w:Button ID="button2" runat="server" Text="Cancel" Event="OnProjChangeAPInfoCancel" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Job (fields left empty stay as they are)">
			<w:EditBox ID="WorkTypeEditBox" runat="server" Title="Work Type" Bind="ProjectApplication.WorkType.Code" PopupEvent="OnWorkTypePopup" />
			<w:EditBox ID="OccupancyTypeEditBox" runat="server" Title="Occupancy Type" Bind="ProjectApplication.OccupancyType.Code" PopupEvent="OnOccupancyTypePopup" />
			<w:EditBox ID="PhaseNameEditBox" runat="server" Title="Project/Phase" Bind="ProjectApplication.ProjectPhaseName" />
			<w:EditBox ID="PhaseNumberEditBox" runat="server" Title="Phase No." Bind="ProjectApplication.PhaseNumber" />
			<w:EditBox ID="SubdivisionEditBox" runat="server" Title="Subdivision" Bind="ProjectApplication.SubDivision.Code" />
			<w:EditBox ID="PriorityEditBox" runat="server" Title="Priority" Bind="ProjectApplication.Priority.Code" />
			<w:EditBox ID="NoOfProjEditBox" runat="server" Title="No. of Plans" Bind="ProjectApplication.NumberOfProjects" />
			<w:EditBox ID="NoOfPgEditBox" runat="server" Title="No. of Pages" Bind="ProjectApplication.NumberOfPages" />
			<w:EditBox ID="ProposedStartEditBox" runat="server" Title="Proposed Start" Bind="ProjectApplication.ProposedStartDate" DataType="Date" />
			<w:EditBox ID="ProposedStopEditBox" runat="server" Title="Proposed Stop" Bind="ProjectApplication.ProposedStopDate" DataType="Date" />
		</w:GroupBox>
		<w:GroupBox ID="GroupBox3" runat="server" Title="Valuation">
			<w:EditBox ID="SquareFtEditBox" runat="server" Title="Area" Bind="ProjectApplication.BuildingArea" />
			<w:EditBox ID="UnitOfMeasureEditBox" runat="server" Title="Unit" Bind="ProjectApplication.AreaSizeUnitOfMeasure.Code" />
			<w:EditBox ID="SizeDescriptionEditBox" runat="server" Title="Size Description" Bind="ProjectApplication.ProjectSizeDescription" />
			<w:EditBox ID="DeclaredValEditBox" runat="server" Title="Declared Valuation" Bind="ProjectApplication.DeclaredValuation" />
		</w:GroupBox>
		<w:GroupBox ID="GroupBox2" runat="server" Title="Description of Work">
			<w:HTMLComments ID="HTMLDescOfWork" runat="server" Title="Description" Bind="ProjectApplication.WorkDescription" />
		</w:GroupBox>
	</form>
</body>
</html>
