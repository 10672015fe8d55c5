<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Orders.EditOrderLines" %>
<%@ Import Namespace="System.Linq" %>
<%@ Import Namespace="ZenvaLix.EntitiesV2" %>
<input type="hidden" name="Shipment_<%# ShipmentId %>_OrderLines" value="<%# string.Join(",", OrderLines.Select(x => x.OrderLineId)) %>" />
<asp:PlaceHolder ID="OrderListPlaceholder" runat="server">
    <asp:Repeater ID="OrderLineRepeater" runat="server">
        <HeaderTemplate><table class="shipmentOrderLines"><tr><th>SKU</th><th>Product</th><th>Price</th><th>Quantity</th></tr></HeaderTemplate>
        <ItemTemplate><tr>
            <td><%# TextSanitizer.SanitizeOutput(((OrderLine)Container.DataItem).Sku + GetVariantSku(Container.DataItem)) %></td>
            <td><%# TextSanitizer.SanitizeOutput(((OrderLine)Container.DataItem).ProductName) %></td>
            <td><%# GetPrice(((OrderLine)Container.DataItem).Price) %></td>
            <td><asp:TextBox ID="Quantity" runat="server" Enabled='<%# IsEditable %>' Text='<%# ((OrderLine)Container.DataItem).Quantity %>' />
                <asp:HiddenField ID="OldQuantity" runat="server" Value='<%# ((OrderLine)Container.DataItem).Quantity %>' />
                <asp:HiddenField ID="OrderLineId" runat="server" Value='<%# ((OrderLine)Container.DataItem).OrderLineId %>' /></td>
        </tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
</asp:PlaceHolder>
