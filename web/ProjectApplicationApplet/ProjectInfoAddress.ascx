<%@ Control Language="C#" %>
<%@ Register TagPrefix="p" Namespace="Welririx.Property" Assembly="Welririx" %>
<p:AddressControl ID="uccProjApplicationAddress" runat="server" Bind="ProjectApplication.Address" Title="Address" />
