<%@ Control Language="C#" %>
<w:GroupArea ID="gaHeader" runat="server">
	<w:EditBox ID="ebAppNo" runat="server" Title="A/P #" ReadOnly="true" Bind="ProjectApplication.ApplicationNumber" />
	<w:EditBox ID="ebApplType" runat="server" Title="Type" ReadOnly="true" Bind="ProjectApplication.ApplicationType.ApplicationType" />
	<w:EditBox ID="ebPhaseName" runat="server" Title="Project/Phase" ReadOnly="true" Bind="ProjectApplication.ProjectPhaseName" />
	<w:EditBox ID="ebPrimaryAppl" runat="server" Title="Primary applicant" ReadOnly="true" Bind="PrimaryApplicant.Identity.LastName" />
	<div class="status">
		<w:Label ID="labelAppStat1" runat="server" />
		<w:Label ID="labelAppStat2" runat="server" />
		<w:Label ID="labelAppStat3" runat="server" />
		<w:Label ID="labelAccountNumber" runat="server" />
	</div>
	<w:UserControlContainer ID="uccPrimarySiteBrowser" runat="server" />
</w:GroupArea>
