<%@ Control Language="C#" %>
<w:Grid ID="gReviews" runat="server" Title="Reviews" Bind="ProjectApplication.Reviews" KeyBind="ReviewKey">
	<w:GridColumn ID="gcReviewType" runat="server" Title="Review" Bind="ReviewType" />
	<w:GridColumn ID="gcReviewStatus" runat="server" Title="Status" Bind="Status" />
	<w:GridColumn ID="gcReviewDue" runat="server" Title="Due" Bind="DueDateTime" />
	<w:GridColumn ID="gcReviewKey" runat="server" Bind="ReviewKey" Hidden="true" />
</w:Grid>
<w:Label ID="lbRecordReviewResults" runat="server" Text="Record review results" />
<w:TextTemplate ID="ttApplicantCheckIn" runat="server"><w:Label ID="lbApplicantCheckIn" runat="server" Text="Applicant check in" InfoViewer="OnApplicantCheckIn" /></w:TextTemplate>
<w:TextTemplate ID="ttApplicantCheckOut" runat="server"><w:Label ID="lbApplicantCheckOut" runat="server" Text="Applicant check out" InfoViewer="OnApplicantCheckOut" /></w:TextTemplate>
<w:TextTemplate ID="ttOutsourceCheckIn" runat="server"><w:Label ID="lbOutsourceCheckIn" runat="server" Text="Outsource check in" InfoViewer="OnOutsourceCheckIn" /></w:TextTemplate>
<w:TextTemplate ID="ttOutsourceCheckOut" runat="server"><w:Label ID="lbOutsourceCheckOut" runat="server" Text="Outsource check out" InfoViewer="OnOutsourceCheckOut" /></w:TextTemplate>
<w:TextTemplate ID="ttChangeCopyInfo" runat="server"><w:Label ID="lbChangeCopyInfo" runat="server" Text="Change copy information" InfoViewer="OnCopyInfo" /></w:TextTemplate>
<w:TextTemplate ID="ttCopyStatus" runat="server"><w:Label ID="lbCopyStatus" runat="server" Text="Copy status" InfoViewer="OnCopyStatus" /></w:TextTemplate>
