<%@ Control Language="C#" Inherits="ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra.Products_BestSellers" %>
<div class="belvotra-report" data-method="ProductsMostSold"></div>
