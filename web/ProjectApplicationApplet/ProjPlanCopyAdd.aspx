<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjPlanCopyAdd" %>
<!DOCTYPE html>
<html>
<head>
	<title>Add Plan Copy(s)</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmPlanCopyAdd" runat="server">
		<w:NavigationBar ID="nbPlanCopyEdit" runat="server" Title="Add Plan Copy(s)">
			<w:Button ID="button1" runat="server" Text="Save" Event="OnSavePlanCopy" />
			<w:Button ID="button2" runat="server" Text="Close" Event="OnClosePlanCopy" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox1" runat="server" Title="Plan copy">
			<w:EditBox ID="ebCopyId" runat="server" Title="Copy ID" Bind="PlanCopy.CopyId" Required="true" />
			<w:EditBox ID="ebVersion" runat="server" Title="Version" Bind="PlanCopy.Version" />
			<w:EditBox ID="ebType" runat="server" Title="Type" Bind="PlanCopy.PlanCopyType.Code" />
			<w:EditBox ID="ebLocation" runat="server" Title="Location" Bind="PlanCopy.CurrentLocation.Code" />
			<w:EditBox ID="ebNumCopies" runat="server" Title="Number of copies" DataType="Number" Text="1" />
		</w:GroupBox>
	</form>
</body>
</html>
