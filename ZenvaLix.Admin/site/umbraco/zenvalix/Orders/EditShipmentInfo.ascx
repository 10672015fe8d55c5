<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Orders.EditShipmentInfo" %>
<asp:PlaceHolder ID="ShowInfoPlaceHolder" runat="server">
    <p><asp:Localize ID="Localize1" runat="server" Text="Shipping method:" /> <%# Shipment.ShippingMethod == null ? "" : SanitizeOutput(Shipment.ShippingMethod.Name) %></p>
    <p><asp:Localize ID="Localize2" runat="server" Text="Track and trace:" /> <%# SanitizeOutput(Shipment.TrackAndTrace) %></p>
    <p><asp:Localize ID="Localize3" runat="server" Text="Delivery note:" /> <%# SanitizeOutput(Shipment.DeliveryNote) %></p>
    <asp:LinkButton ID="EditLink" runat="server" Text="Edit" CausesValidation="false" OnClick="ToggleEditable" />
</asp:PlaceHolder>
<asp:PlaceHolder ID="EditInfoPlaceHolder" runat="server" Visible="false">
    <p><asp:Localize ID="Localize4" runat="server" Text="Shipping method" /> <asp:DropDownList ID="ShippingMethodDropDown" runat="server" /></p>
    <p><asp:Localize ID="Localize5" runat="server" Text="Track and trace" /> <asp:TextBox ID="TrackAndTraceTextBox" runat="server" /></p>
    <p><asp:Localize ID="Localize6" runat="server" Text="Delivery note" /> <asp:TextBox ID="DeliveryNotesTextBox" runat="server" /></p>
    <asp:LinkButton ID="CancelLink" runat="server" Text="Cancel" CausesValidation="false" OnClick="ToggleEditable" />
</asp:PlaceHolder>
