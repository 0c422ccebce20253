<%@ Page Language="C#" Inherits="Welririx.CDR.Project.ProjApplicantEdit" %>
<!DOCTYPE html>
<html>
<head>
	<title>Project Application Applicant</title>
	<link rel="stylesheet" href="../style.css" />
</head>
<body>
	<form id="frmProjApplicantEdit" runat="server">
		<w:NavigationBar ID="NavigationBar1" runat="server" Title="Applicant">
			<w:Button ID="button1" runat="server" Text="Save" Event="OnProjApplicantEditSave" />
			<w:Button ID="button2" runat="server" Text="Cancel" Event="OnApplicantModalClose" />
		</w:NavigationBar>
		<asp:Label ID="TextOwnerName" runat="server" CssClass="label" />
		<w:GroupBox ID="GroupBox1" runat="server" Title="Applicant">
			<w:DropDownBox ID="ddbApplicantType" runat="server" Title="Applicant Type" Bind="Applicant.ApplicantType">
				<w:DropDownItem ID="ddiNone" runat="server" Text="---" Value="None" />
				<w:DropDownItem ID="ddiApplicant" runat="server" Text="Applicant" Value="Applicant" />
				<w:DropDownItem ID="ddiPrimaryApplicant" runat="server" Text="Primary Applicant" Value="PrimaryApplicant" />
				<w:DropDownItem ID="ddiOwner" runat="server" Text="Property Owner" Value="Owner" />
				<w:DropDownItem ID="ddiContact" runat="server" Text="Contact" Value="Contact" />
				<w:DropDownItem ID="ddiContractor" runat="server" Text="Contractor" Value="Licensed" />
				<w:DropDownItem ID="ddiSubcontractor" runat="server" Text="Builder" Value="Builder" />
				<w:DropDownItem ID="ddiOtherContact" runat="server" Text="Other Contact" Value="Other" />
			</w:DropDownBox>
			<w:Button ID="button3" runat="server" Text="Set Type" Event="OnSelectApplicantType" />
			<w:CheckBox ID="PrimaryApplCheckBox" runat="server" Text="Primary applicant" Bind="Applicant.IsPrimaryApplicant" />
			<w:CheckBox ID="cbRespAccountHolder" runat="server" Text="Responsible account holder" Bind="Applicant.IsRespAccountHolder" />
			<w:EditBox ID="ebCapacityType" runat="server" Title="Capacity" Bind="Applicant.Capacity.Code" />
			<w:EditBox ID="ebEffectiveDate" runat="server" Title="Effective" Bind="Applicant.EffectiveDate" DataType="Date" />
			<w:EditBox ID="ebExpireDate" runat="server" Title="Expires" Bind="Applicant.ExpireDate" DataType="Date" />
			<w:UserControlContainer ID="uccApplicantSwap" runat="server" Title="Contact" />
		</w:GroupBox>
		<w:GroupBox ID="gbOtherApplicantComments" runat="server" Title="Comments">
			<w:HTMLComments ID="PropOwnerEditComments" runat="server" Bind="Applicant.Comments" />
		</w:GroupBox>
	</form>
</body>
</html>
