<%@ Control Language="C#" %>
<w:TabPane ID="tpApplInfo" runat="server" />
