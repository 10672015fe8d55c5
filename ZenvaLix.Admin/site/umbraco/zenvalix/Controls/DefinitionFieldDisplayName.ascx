<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Controls.DefinitionFieldDisplayName" %>
<asp:Literal ID="DisplayNameLiteral" runat="server" />
