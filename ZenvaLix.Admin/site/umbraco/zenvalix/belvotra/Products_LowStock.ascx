<%@ Control Language="C#" Inherits="ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra.Products_LowStock" %>
<div class="belvotra-report" data-method="ProductsLowOnStock"></div>
