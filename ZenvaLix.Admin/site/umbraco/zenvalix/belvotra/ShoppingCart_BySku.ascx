<%@ Control Language="C#" Inherits="ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra.ShoppingCart_BySku" %>
<div class="belvotra-report" data-method="MostPopularProductsInCart"></div>
