<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Controls.MediaDisplay" %>
<asp:Image ID="image" runat="server" Visible="false" />
