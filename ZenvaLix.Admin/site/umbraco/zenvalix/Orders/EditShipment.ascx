<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Orders.EditShipment" %>
<%@ Register TagPrefix="zl" TagName="EditOrderAddress" Src="EditOrderAddress.ascx" %>
<%@ Register TagPrefix="zl" TagName="EditShipmentInfo" Src="EditShipmentInfo.ascx" %>
<%@ Register TagPrefix="zl" TagName="EditOrderLines" Src="EditOrderLines.ascx" %>
<fieldset class="shipment">
    <legend>Shipment <%# ShipmentIndex + 1 %>: <%# TextSanitizer.SanitizeOutput(Shipment.ShipmentName) %>
        <asp:ImageButton ID="DeleteShipment" runat="server" AlternateText="Delete" CausesValidation="false" Visible='<%# CanDeleteShipment %>' OnClick="DeleteShipment_Click" /></legend>
    <zl:EditShipmentInfo ID="ShipmentInfo" runat="server" Shipment='<%# Shipment %>' IsEditable='<%# IsEditable %>' />
    <h4>Shipping address</h4>
    <zl:EditOrderAddress ID="EditOrderAddress" runat="server" OrderAddress='<%# Shipment.ShipmentAddress %>' IsEditable='<%# IsEditable %>' />
    <zl:EditOrderLines ID="OrderLines" runat="server" Shipment='<%# Shipment %>' ShipmentId='<%# Shipment.ShipmentId %>' OrderLines='<%# Shipment.OrderLines %>' IsEditable='<%# IsEditable %>' />
</fieldset>
