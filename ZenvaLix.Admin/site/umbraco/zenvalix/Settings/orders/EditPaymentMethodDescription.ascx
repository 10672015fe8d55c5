<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Orders.EditPaymentMethodDescription" %>
<p>Display name <asp:TextBox ID="DisplayNameTextBox" runat="server" Text="<%# SanitizeOutput(Description.DisplayName) %>" /></p>
<p>Description <asp:TextBox ID="DescriptionTextBox" runat="server" TextMode="MultiLine" Text="<%# SanitizeOutput(Description.Description) %>" /></p>
<asp:Panel ID="PropertyPanel" runat="server" />
