<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProjApplViewerTabAttachments" %>
<w:AttachmentsCtl ID="AttachmentsCtl1" runat="server" Title="Attachments" />
