<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Orders.EditShippingMethodDescription" %>
<p>Display name <asp:TextBox ID="DisplayNameTextBox" runat="server" Text="<%# SanitizeOutput(Description.DisplayName) %>" /></p>
<p>Description <asp:TextBox ID="DescriptionTextBox" runat="server" TextMode="MultiLine" Text="<%# SanitizeOutput(Description.Description) %>" /></p>
<p>Delivery text <asp:TextBox ID="DeliveryTextTextBox" runat="server" Text="<%# SanitizeOutput(Description.DeliveryText) %>" /></p>
