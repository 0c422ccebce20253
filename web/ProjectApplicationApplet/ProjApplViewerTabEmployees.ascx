<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjApplViewerTabEmployees" %>
<w:Grid ID="gEmployees" runat="server" Title="Employees" Bind="ProjectApplication.Employees" KeyBind="ProjectEmployeeKey">
	<w:GridColumn ID="gcEmployeeID" runat="server" Title="Employee ID" Bind="Employee.EmployeeID" />
	<w:GridColumn ID="gcEmployeeName" runat="server" Title="Name" Bind="Employee.Name" />
	<w:GridColumn ID="gcEmployeeRole" runat="server" Title="Role" Bind="Role" />
	<w:GridColumn ID="gdTotalTime" runat="server" Title="Hours" Bind="TotalTime" />
</w:Grid>
