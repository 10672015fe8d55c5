<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.EditProductCatalogs" %>
<p>Categories</p>
<asp:PlaceHolder ID="CategoriesPlaceHolder" runat="server" />
<asp:CustomValidator ID="ProductCategoriesValidator" runat="server" OnServerValidate="OnServerValidate" Display="None" />
