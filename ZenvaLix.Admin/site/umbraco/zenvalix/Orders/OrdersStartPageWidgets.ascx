<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Orders.OrdersStartPageWidgets" %>
<div class="widgets" data-section="OrdersStartPage"></div>
