<%@ Control Language="C#" %>
<%@ Register TagPrefix="p" Namespace="Welririx.Property" Assembly="Welririx" %>
<p:AddressControl ID="uccSiteAddress" runat="server" Bind="AssociatedProperty.Address" Title="Address" />
