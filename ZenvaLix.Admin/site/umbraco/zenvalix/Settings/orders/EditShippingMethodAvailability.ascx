<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Orders.EditShippingMethodAvailability" %>
<h3>Stores</h3>
<asp:CheckBoxList ID="ProductCatalogGroupsCheckBoxList" runat="server" DataSource="<%# GetStores() %>" DataTextField="Text" DataValueField="Value" />
<h3>Countries</h3>
<asp:CheckBoxList ID="CountryCheckBoxList" runat="server" DataSource="<%# GetCountries() %>" DataTextField="Text" DataValueField="Value" />
<h3>Payment methods</h3>
<asp:CheckBoxList ID="PaymentMethodsCheckBoxList" runat="server" DataSource="<%# GetPaymentMethods() %>" DataTextField="Text" DataValueField="Value" />
