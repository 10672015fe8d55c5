<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Orders.EditOrderShipments" %>
<%@ Register TagPrefix="zl" TagName="EditShipment" Src="EditShipment.ascx" %>
<asp:Repeater ID="ShipmentRepeater" runat="server">
    <ItemTemplate>
        <zl:EditShipment ID="EditShipment" runat="server" Shipment='<%# AsShipment(Container.DataItem) %>' ShipmentIndex='<%# Container.ItemIndex %>' IsEditable='<%# IsEditable %>' />
    </ItemTemplate>
</asp:Repeater>
