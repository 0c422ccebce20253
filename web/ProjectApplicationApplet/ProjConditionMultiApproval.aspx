<%@ Page Language="C#" Inherits="Welririx.UI.Web.Controls.Page" %>
<!DOCTYPE html>
<html>
<head>
	<title>Approve Conditions</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmConditionMultiApproval" runat="server">
		<w:NavigationBar ID="nbMultiApproval" runat="server" Title="Approve Conditions">
			<w:Button ID="btApprove" runat="server" Text="Save" Event="OnConditionSave" />
			<w:Button ID="btClose" runat="server" Text="Close" Event="OnCloseCondition" />
		</w:NavigationBar>
		<w:GroupBox ID="gbApproval" runat="server" Title="Approval of the conditions">
			<w:EditBox ID="ebApproval" runat="server" Title="Approval code" Bind="Condition.ApprovalCode.Code" />
			<w:HTMLComments ID="HTMLComments1" runat="server" Title="Comments to add" Bind="Condition.Comments" />
		</w:GroupBox>
		<w:Grid ID="gConditions" runat="server" Title="Conditions" Bind="Conditions" KeyBind="ConditionKey">
			<w:GridColumn ID="gcCondType" runat="server" Title="Condition" Bind="ConditionType.Code" />
			<w:GridColumn ID="gcCondTypeDesc" runat="server" Title="Description" Bind="ConditionType.Description" />
			<w:GridColumn ID="gcApprovalCode" runat="server" Title="Approval" Bind="ApprovalCode.Code" />
			<w:GridColumn ID="gcCondComments" runat="server" Title="Comments" Bind="Comments" />
		</w:Grid>
	</form>
</body>
</html>
