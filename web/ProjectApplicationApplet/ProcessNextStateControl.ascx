<%@ Control Language="C#" Inherits="Welririx.CDR.Project.ProcessNextStateControl" %>
<w:NavigationBar ID="nbNextState" runat="server" Title="Move Applications to their Next Milestone (batch task set-up)">
	<w:Button ID="btValidate" runat="server" Text="OK" Event="OnValidate" />
</w:NavigationBar>
<w:GroupBox ID="gbNextState" runat="server" Title="Applications the task moves on">
	<w:Label ID="lbRecordTitle" runat="server" Text="Only the applications of the type, work type and priority given (none given: all) are moved on." />
	<w:EditBox ID="ebApplType" runat="server" Title="Application type" />
	<w:EditBox ID="ebWorkType" runat="server" Title="Work type" />
	<w:EditBox ID="ebPriority" runat="server" Title="Priority" />
	<w:Label ID="Label1" runat="server" Text="Applications saved at a time:" />
	<w:EditBox ID="ebNumOfRec" runat="server" Title="Records to commit" DataType="Number" />
</w:GroupBox>
