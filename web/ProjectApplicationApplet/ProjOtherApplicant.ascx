<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjOtherApplicant" %>
<w:GroupBox ID="GroupBox2" runat="server" Title="Add an Applicant">
	<w:DropDownBox ID="ddbOtherApplicantType" runat="server" Title="Applicant Type" Bind="Applicant.ApplicantType">
		<w:DropDownItem ID="ddiOtherOwner" runat="server" Text="Property Owner" Value="Owner" />
		<w:DropDownItem ID="ddiOtherContact" runat="server" Text="Other Contact" Value="Contact" />
		<w:DropDownItem ID="ddiOtherLicensed" runat="server" Text="Licensed Professional" Value="Licensed" />
	</w:DropDownBox>
	<w:EditBox ID="ebCapacityType" runat="server" Title="Capacity" Bind="Applicant.Capacity.Code" />
	<w:UserControlContainer ID="uccProjContact" runat="server" Moniker="Welririx.Resources.ContactControlApplet">
		<w:UCCBindOverride ID="uccProjContactBind" runat="server" Bind="Applicant.Contact.ContactKey" />
	</w:UserControlContainer>
	<w:Button ID="btAddApplicant" runat="server" Text="Add Applicant" Event="OnApplicantMsgContinueClick" />
</w:GroupBox>
