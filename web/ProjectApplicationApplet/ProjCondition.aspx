<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjCondition" HasHeader="false" %>
<!DOCTYPE html>
<html>
<head>
	<title>Condition</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmCondition" runat="server">
		<w:NavigationBar ID="NBBldgConditions" runat="server" Title="Condition">
			<w:Button ID="btSave" runat="server" Text="Save" Event="OnConditionSave" />
			<w:Button ID="btSaveClose" runat="server" Text="Save and Close" Event="OnConditionSaveClose" />
			<w:Button ID="btClose" runat="server" Text="Close" Event="OnCloseCondition" />
		</w:NavigationBar>
		<w:GroupBox ID="GroupBox5" runat="server" Title="Condition">
			<w:EditBox ID="ebConditionType" runat="server" Title="Condition type" Bind="Condition.ConditionType.Code" PopupEvent="ProjConditionTypePopup" Required="true" />
			<w:Label ID="lbConditionTypeDesc" runat="server" Bind="Condition.ConditionType.Description" />
			<w:EditBox ID="ebAssignedTo" runat="server" Title="Assigned to" Bind="Condition.AssignedTo.EmployeeID" />
		</w:GroupBox>
		<w:GroupBox ID="gbApproval" runat="server" Title="Approval">
			<w:EditBox ID="ebApproval" runat="server" Title="Approval code" Bind="Condition.ApprovalCode.Code" />
			<w:CheckBox ID="cbApproved" runat="server" Text="Approved" Bind="Condition.IsApproved" />
			<w:EditBox ID="ebApprovedBy" runat="server" Title="Approved by" Bind="Condition.ApprovedBy.EmployeeID" />
			<w:Label ID="lbApprovedDate" runat="server" Bind="Condition.ApprovedDateTime" />
		</w:GroupBox>
		<w:GroupBox ID="gbComments" runat="server" Title="Comments">
			<w:HTMLComments ID="HTMLComments2" runat="server" Bind="Condition.Comments" />
		</w:GroupBox>
	</form>
</body>
</html>
