<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Orders.ViewOrderGroupOrders" %>
<%@ Import Namespace="ZenvaLix.EntitiesV2.Queries.Orders" %>
<p>Orders completed in
    <asp:DropDownList ID="FilterOrdersDropDownList" runat="server" AutoPostBack="true" OnSelectedIndexChanged="FilterOrdersDropDownList_Changed">
        <asp:ListItem Value="day" Text="the last day" />
        <asp:ListItem Value="week" Text="this week" />
        <asp:ListItem Value="month" Text="the last month" />
        <asp:ListItem Value="3months" Text="the last 3 months" />
        <asp:ListItem Value="year" Text="the last year" />
        <asp:ListItem Value="custom" Text="a period of my own" />
        <asp:ListItem Value="all" Text="all time" />
    </asp:DropDownList></p>
<asp:Panel ID="CustomFilterPanel" runat="server">
    From <asp:PlaceHolder ID="StartsOnDatePicker" runat="server" /> to <asp:PlaceHolder ID="EndsOnDatePicker" runat="server" />
    <asp:Button ID="customFilterButton" runat="server" Text="Show" OnClick="FilterOrdersDropDownList_Changed" />
</asp:Panel>
<asp:Repeater ID="OrdersRepeater" runat="server">
    <HeaderTemplate><table class="orders"><tr><th></th><th>Order number</th><th>Customer</th><th>Completed</th><th>Store</th><th>Total</th></tr></HeaderTemplate>
    <ItemTemplate><tr>
        <td><asp:CheckBox ID="purchaseOrders" runat="server" Visible='<%# CanChangeOrderStatusForProductCatalogGroup(((PurchaseOrderSummary)Container.DataItem).ProductCatalogGroupId) %>' />
            <asp:HiddenField ID="orderId" runat="server" Value='<%# ((PurchaseOrderSummary)Container.DataItem).OrderId %>' /></td>
        <td><a href="editorder.aspx?id=<%# ((PurchaseOrderSummary)Container.DataItem).OrderId %>"><%# SanitizeOutput(((PurchaseOrderSummary)Container.DataItem).OrderNumber) %></a></td>
        <td><%# SanitizeOutput(((PurchaseOrderSummary)Container.DataItem).CustomerName) %></td>
        <td data-ticks="<%# GetCompletedDateTicks(Container.DataItem) %>"><%# ((PurchaseOrderSummary)Container.DataItem).CompletedDate %></td>
        <td><%# SanitizeOutput(((PurchaseOrderSummary)Container.DataItem).ProductCatalogGroupName) %></td>
        <td><%# Format(((PurchaseOrderSummary)Container.DataItem).OrderTotal) %> <%# SanitizeOutput(((PurchaseOrderSummary)Container.DataItem).BillingCurrencyIsoCode) %></td>
    </tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
</asp:Repeater>
