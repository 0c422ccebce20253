<%@ Control Language="C#" %>
<w:Grid ID="gReviews" runat="server" Title="Reviews" Bind="ProjectApplication.Reviews" KeyBind="ReviewKey">
	<w:GridColumn ID="gcReviewType" runat="server" Title="Review" Bind="ReviewType" />
	<w:GridColumn ID="gcReviewStatus" runat="server" Title="Status" Bind="Status" />
	<w:GridColumn ID="gcReviewDue" runat="server" Title="Due" Bind="DueDateTime" />
	<w:GridColumn ID="gcReviewKey" runat="server" Bind="ReviewKey" Hidden="true" />
</w:Grid>
<w:Label ID="lbRecordReviewResults" runat="server" Text="Record review results" />
<w:Grid ID="gPlanCopies" runat="server" Title="Plan copies" Bind="ProjectApplication.PlanCopies" KeyBind="PlanCopyKey">
	<w:GridColumn ID="gcCopyNo" runat="server" Title="Copy" Bind="CopyNumber" />
	<w:GridColumn ID="gcCopyId" runat="server" Title="Copy ID" Bind="CopyId" />
	<w:GridColumn ID="gcCopyVersion" runat="server" Title="Version" Bind="Version" />
	<w:GridColumn ID="gcCopyType" runat="server" Title="Type" Bind="PlanCopyType.Code" />
	<w:GridColumn ID="gcCopyStatus" runat="server" Title="Status" Bind="CopyStatusDescription" />
	<w:GridColumn ID="gcCopyStatusDate" runat="server" Title="Status date" Bind="CopyStatusDateTime" />
	<w:GridColumn ID="gcCopyLocation" runat="server" Title="Location" Bind="CurrentLocation.Code" />
	<w:GridColumn ID="gcPlanCopyKey" runat="server" Bind="PlanCopyKey" Hidden="true" />
</w:Grid>
<w:TextTemplate ID="ttApplicantCheckIn" runat="server"><w:Label ID="lbApplicantCheckIn" runat="server" Text="Applicant check in" InfoViewer="OnApplicantCheckIn" /></w:TextTemplate>
<w:TextTemplate ID="ttApplicantCheckOut" runat="server"><w:Label ID="lbApplicantCheckOut" runat="server" Text="Applicant check out" InfoViewer="OnApplicantCheckOut" /></w:TextTemplate>
<w:TextTemplate ID="ttOutsourceCheckIn" runat="server"><w:Label ID="lbOutsourceCheckIn" runat="server" Text="Outsource check in" InfoViewer="OnOutsourceCheckIn" /></w:TextTemplate>
<w:TextTemplate ID="ttOutsourceCheckOut" runat="server"><w:Label ID="lbOutsourceCheckOut" runat="server" Text="Outsource check out" InfoViewer="OnOutsourceCheckOut" /></w:TextTemplate>
<w:TextTemplate ID="ttChangeCopyInfo" runat="server"><w:Label ID="lbChangeCopyInfo" runat="server" Text="Change copy information" InfoViewer="OnCopyInfo" /></w:TextTemplate>
<w:TextTemplate ID="ttCopyStatus" runat="server"><w:Label ID="lbCopyStatus" runat="server" Text="Copy status" InfoViewer="OnCopyStatus" /></w:TextTemplate>
