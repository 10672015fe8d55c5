<%@ Control Language="C#" Inherits="ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra.Customers_ValueByCustomer" %>
<div class="belvotra-report" data-method="TopCustomersByValue"></div>
