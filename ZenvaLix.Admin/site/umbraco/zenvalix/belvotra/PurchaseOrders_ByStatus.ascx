<%@ Control Language="C#" Inherits="ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra.PurchaseOrders_ByStatus" %>
<div class="belvotra-report" data-method="OrdersByStatus"></div>
