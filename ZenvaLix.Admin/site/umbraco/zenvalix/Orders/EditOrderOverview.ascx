<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Orders.EditOrderOverview" %>
<%@ Import Namespace="ZenvaLix.EntitiesV2" %>
<%@ Register TagPrefix="zl" TagName="EditOrderAddress" Src="EditOrderAddress.ascx" %>
<h2><asp:Localize ID="Localize1" runat="server" Text="Order" /> <%# SanitizeOutput(View.Order.OrderNumber) %></h2>
<p class="orderInfo">Status: <%# SanitizeOutput(View.Order.OrderStatus.Name) %>, store: <%# View.Order.ProductCatalogGroup == null ? "" : SanitizeOutput(View.Order.ProductCatalogGroup.Name) %>,
    customer: <%# SanitizeOutput(View.Customer.FirstName) %> <%# SanitizeOutput(View.Customer.LastName) %>, completed: <%# View.Order.CompletedDate %></p>
<div class="billingAddress">
    <h3>Billing address</h3>
    <zl:EditOrderAddress ID="EditOrderAddress" runat="server" />
</div>
<asp:Repeater ID="OrderPropertyRepeater" runat="server" DataSource='<%# OrderProperties %>'>
    <HeaderTemplate><table class="orderProperties"></HeaderTemplate>
    <ItemTemplate><tr><td><%# SanitizeOutput(((OrderProperty)Container.DataItem).Key) %></td><td><%# SanitizeOutput(((OrderProperty)Container.DataItem).Value) %></td></tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
</asp:Repeater>
<h3><asp:Localize ID="Localize2" runat="server" Text="Order lines" /></h3>
<asp:Repeater ID="OrderLineRepeateren" runat="server" DataSource='<%# OrderLines %>' OnItemCommand="OrderLineRepeateren_ItemCommand" OnItemDataBound="OrderLineRepeateren_DataBound">
    <HeaderTemplate><table class="orderLines"><tr><th>SKU</th><th>Product</th><th>Unit price</th><th>Quantity</th><th>VAT</th><th>Total</th><th></th></tr></HeaderTemplate>
    <ItemTemplate><tr>
        <td><%# SanitizeOutput(((OrderLine)Container.DataItem).Sku + GetVariantSku(Container.DataItem)) %></td>
        <td><%# SanitizeOutput(((OrderLine)Container.DataItem).ProductName) %></td>
        <td><asp:TextBox ID="UnitPriceTextBox" runat="server" Enabled='<%# IsEditable %>' Text='<%# ((OrderLine)Container.DataItem).Price.ToString("0.00") %>' /></td>
        <td><asp:TextBox ID="Quantity" runat="server" Enabled='<%# IsEditable %>' Text='<%# ((OrderLine)Container.DataItem).Quantity %>' />
            <asp:HiddenField ID="OrderLineId" runat="server" Value='<%# ((OrderLine)Container.DataItem).OrderLineId %>' /></td>
        <td><%# Format(((OrderLine)Container.DataItem).VAT) %></td>
        <td><%# Format(((OrderLine)Container.DataItem).Total) %></td>
        <td><asp:ImageButton ID="imbDelete" runat="server" AlternateText="Delete" Visible='<%# IsEditable %>' CausesValidation="false" CommandArgument='<%# ((OrderLine)Container.DataItem).OrderLineId %>' /></td>
    </tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
</asp:Repeater>
<asp:Repeater ID="OrderDiscountRepeater" runat="server" DataSource='<%# GetOrderDiscount(View.Order.Discounts) %>'>
    <HeaderTemplate><table class="orderDiscounts"></HeaderTemplate>
    <ItemTemplate><tr><td><%# SanitizeOutput(GetDiscountName((Discount)Container.DataItem)) %></td><td><%# FormatDiscount(((Discount)Container.DataItem).AmountOffTotal) %></td></tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
</asp:Repeater>
<table class="orderTotals">
    <tr><td>Sub total</td><td><%# Format(View.Order.SubTotal) %></td></tr>
    <tr><td>Discounts</td><td><%# FormatDiscount(View.Order.DiscountTotal) %></td></tr>
    <tr><td>Shipping</td><td><%# Format(View.Order.ShippingTotal) %></td></tr>
    <tr><td>VAT</td><td><%# Format(View.Order.VAT) %></td></tr>
    <tr><td>Order total</td><td class="orderTotal"><%# Format(View.Order.OrderTotal) %></td></tr>
</table>
