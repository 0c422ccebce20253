<%@ Control Language="C#" %>
<%@ Register TagPrefix="pa" TagName="OtherApplicant" Src="ProjOtherApplicant.ascx" %>
<w:GroupBox ID="gbPrimaryApplicant" runat="server" Title="Primary Applicant">
	<w:DropDownBox ID="ddbApplicantType" runat="server" Title="Applicant Type">
		<w:DropDownItem ID="ddiNone" runat="server" Text="---" Value="" />
		<w:DropDownItem ID="ddiPropertyOwner" runat="server" Text="Property Owner" Value="PropertyOwner" />
		<w:DropDownItem ID="ddiOtherContact" runat="server" Text="Other Contact" Value="OtherContact" />
		<w:DropDownItem ID="ddiLicensedContact" runat="server" Text="Licensed Professional" Value="Licensed" />
	</w:DropDownBox>
	<w:Button ID="btApplicantType" runat="server" Text="Set Type" Event="OnSelectApplicantType" />
	<w:CheckBox ID="cbRespAccountHolder" runat="server" Text="Responsible for the account" Bind="PrimaryApplicant.IsRespAccountHolder" />
	<w:UserControlContainer ID="uccApplicantSwap" runat="server" />
</w:GroupBox>
<pa:OtherApplicant ID="ucOtherApplicant" runat="server" />
<w:Grid ID="gProjApplicantGrid" runat="server" Title="Applicants" Bind="ProjectApplication.Applicants" KeyBind="ApplicantKey" AddEvent="OnApplicantRowAdd" ChangeEvent="OnApplicantRowChange" DeleteEvent="OnApplicantRowDelete">
	<w:GridColumn ID="ColPrimary" runat="server" Title="Primary" Bind="IsPrimaryApplicant" />
	<w:GridColumn ID="ColRespAccountHolder" runat="server" Title="Account" Bind="IsRespAccountHolder" Hidden="true" />
	<w:GridColumn ID="gcLastName" runat="server" Title="Last Name" Bind="Contact.Identity.LastName" />
	<w:GridColumn ID="gcFirstName" runat="server" Title="First Name" Bind="Contact.Identity.FirstName" />
	<w:GridColumn ID="gcApplicantType" runat="server" Title="Type" Bind="ApplicantType" />
	<w:GridColumn ID="gcCapacity" runat="server" Title="Capacity" Bind="Capacity.Code" />
</w:Grid>
