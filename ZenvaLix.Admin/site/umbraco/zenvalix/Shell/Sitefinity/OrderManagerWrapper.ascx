<%@ Control Language="C#" Inherits="ZenvaLix.Web.Shell.Sitefinity.OrderManagerWrapper" %>
<iframe class="shell" src="/umbraco/zenvalix/Shell/Sitefinity/OrderManager.aspx"></iframe>
