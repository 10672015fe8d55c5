<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Controls.ProductDefinitionFieldDisplayName" %>
<asp:Literal ID="DisplayNameLiteral" runat="server" />
