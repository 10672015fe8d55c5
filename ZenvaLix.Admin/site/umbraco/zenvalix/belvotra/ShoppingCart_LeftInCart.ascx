<%@ Control Language="C#" Inherits="ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra.ShoppingCart_LeftInCart" %>
<div class="belvotra-report" data-method="AbandonedBasketsValueByDay"></div>
