<%@ Control Language="C#" Inherits="ZenvaLix.Web.Shell.Sitefinity.ProductsWrapper" %>
<iframe class="shell" src="/umbraco/zenvalix/Catalog/SearchProduct.aspx"></iframe>
