<%@ Control Language="C#" Inherits="Welririx.Resources.ContactControl" %>
<w:DropDownBox ID="ddbContact" runat="server" Title="Contact" ChangeEvent="OnContactPicked" />
