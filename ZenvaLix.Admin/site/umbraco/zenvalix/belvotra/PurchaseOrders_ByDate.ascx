<%@ Control Language="C#" Inherits="ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra.PurchaseOrders_ByDate" %>
<div class="belvotra-report" data-method="OrdersByDay"></div>
