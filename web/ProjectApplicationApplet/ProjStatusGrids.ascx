<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjStatusGrids" EnableViewState="false" %>
<w:GroupBox ID="gbStatus" runat="server" Title="Status checks of the milestone">
	<w:Grid ID="gRequiredStatus" runat="server" Title="Required Fields" KeyBind="gcItemDescriptionRF">
		<w:GridColumn ID="gcItemDescriptionRF" runat="server" Title="Field" />
		<w:GridColumn ID="gcItemStatusRF" runat="server" Title="Status" />
	</w:Grid>
	<w:Grid ID="grevStatus" runat="server" Title="Reviews" KeyBind="gcProcessStateKeyR">
		<w:GridColumn ID="gcItemDescriptionR" runat="server" Title="Check" />
		<w:GridColumn ID="gcStatusR" runat="server" Title="Status" />
		<w:GridColumn ID="gcProcessStateKeyR" runat="server" Hidden="true" />
	</w:Grid>
	<w:Grid ID="gInspStatus" runat="server" Title="Inspections" KeyBind="gcProcessStateKeyI">
		<w:GridColumn ID="gcItemDescriptionI" runat="server" Title="Check" />
		<w:GridColumn ID="gcStatusI" runat="server" Title="Status" />
		<w:GridColumn ID="gcProcessStateKeyI" runat="server" Hidden="true" />
	</w:Grid>
	<w:Grid ID="gPlanCondStatus" runat="server" Title="Planning Conditions" KeyBind="gcKeyPC">
		<w:GridColumn ID="gcItemDescriptionPC" runat="server" Title="Condition" />
		<w:GridColumn ID="gcStatusPC" runat="server" Title="Status" />
		<w:GridColumn ID="gcKeyPC" runat="server" Hidden="true" />
	</w:Grid>
	<w:Grid ID="gCondStatus" runat="server" Title="Conditions" KeyBind="gcProcessStateKeyC">
		<w:GridColumn ID="gcItemDescriptionC" runat="server" Title="Check" />
		<w:GridColumn ID="gcItemStatusC" runat="server" Title="Status" />
		<w:GridColumn ID="gcProcessStateKeyC" runat="server" Hidden="true" />
	</w:Grid>
	<w:Grid ID="gLicenseStatus" runat="server" Title="Required Licenses" KeyBind="gcProcessStateKeyPF">
		<w:GridColumn ID="gcItemDescriptionPF" runat="server" Title="Check" />
		<w:GridColumn ID="gcItemStatusPF" runat="server" Title="Status" />
		<w:GridColumn ID="gcProcessStateKeyPF" runat="server" Hidden="true" />
	</w:Grid>
	<w:Grid ID="gFeeStatus" runat="server" Title="Fees" KeyBind="gcProcessStateKeyFee">
		<w:GridColumn ID="gcItemDescriptionFee" runat="server" Title="Check" />
		<w:GridColumn ID="gcStatusFee" runat="server" Title="Status" />
		<w:GridColumn ID="gcProcessStateKeyFee" runat="server" Hidden="true" />
	</w:Grid>
	<w:Grid ID="gOpenCaseStatus" runat="server" Title="Open Cases" KeyBind="gcProcessStateKeyOC">
		<w:GridColumn ID="gcItemDescriptionOC" runat="server" Title="Check" />
		<w:GridColumn ID="gcItemStatusOC" runat="server" Title="Status" />
		<w:GridColumn ID="gcProcessStateKeyOC" runat="server" Hidden="true" />
	</w:Grid>
	<w:Grid ID="gMiscStatus" runat="server" Title="Miscellaneous" KeyBind="gcProcessStateKeyM">
		<w:GridColumn ID="gcItemDescriptionM" runat="server" Title="Check" />
		<w:GridColumn ID="gcItemStatusM" runat="server" Title="Status" />
		<w:GridColumn ID="gcProcessStateKeyM" runat="server" Hidden="true" />
	</w:Grid>
</w:GroupBox>
