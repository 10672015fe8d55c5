<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.EditProductCatalogDescription" %>
<p><asp:Localize ID="Localize1" runat="server" Text="Display name" /> <asp:TextBox ID="DisplayNameTextBox" runat="server" /></p>
<asp:Panel ID="PropertyPanel" runat="server" />
