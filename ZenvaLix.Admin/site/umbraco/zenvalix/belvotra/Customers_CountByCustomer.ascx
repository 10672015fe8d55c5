<%@ Control Language="C#" Inherits="ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra.Customers_CountByCustomer" %>
<div class="belvotra-report" data-method="TopCustomersByCount"></div>
