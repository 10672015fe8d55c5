<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Orders.EditShippingMethodBaseProperties" %>
<%@ Register TagPrefix="zl" TagName="ValidationSummaryDisplay" Src="../../Controls/ValidationSummaryDisplay.ascx" %>
<zl:ValidationSummaryDisplay runat="server" />
<p>Default payment method <asp:DropDownList ID="PaymentMethodDropDown" runat="server" AppendDataBoundItems="true" DataSource="<%# View.PaymentMethods %>" DataTextField="Name" DataValueField="PaymentMethodId" /></p>
<p>Shipping method service <asp:DropDownList ID="ShippingMethodCalculatorDropDown" runat="server" DataSource="<%# View.ShippingMethodServices %>" /></p>
<p>Image <asp:PlaceHolder ID="ImagePicker" runat="server" /></p>
