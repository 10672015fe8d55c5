<%@ Control Language="C#" Inherits="ZenvaLix.BelvoTra.Reporting.UI.Umbraco.ZenvaLix.BelvoTra.Customers_NewCustomers" %>
<div class="belvotra-report" data-method="CountOfCustomersByDateCreated"></div>
