<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Orders.EditCurrencyBaseProperties" %>
<%@ Register TagPrefix="zl" TagName="ValidationSummaryDisplay" Src="../../Controls/ValidationSummaryDisplay.ascx" %>
<zl:ValidationSummaryDisplay runat="server" />
<p>Exchange rate <asp:TextBox ID="ExchangeRateTextBox" runat="server" Text="<%# View.Currency.ExchangeRate %>" /></p>
