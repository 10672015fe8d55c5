<%@ Control Language="C#" Inherits="ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra.PurchaseOrders_BySku" %>
<div class="belvotra-report" data-method="OrdersBySku"></div>
