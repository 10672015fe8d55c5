<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Catalog.EditProductCatalogGroupDescription" %>
<asp:Panel ID="PropertyPanel" runat="server" />
