<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Orders.EditOrderNumberSerieBaseProperties" %>
<%@ Register TagPrefix="zl" TagName="ValidationSummaryDisplay" Src="../../Controls/ValidationSummaryDisplay.ascx" %>
<zl:ValidationSummaryDisplay runat="server" />
<p>Prefix <asp:TextBox ID="PrefixTextBox" runat="server" Text="<%# SanitizeOutput(View.OrderNumberSerie.Prefix) %>" /></p>
<p>Postfix <asp:TextBox ID="PostfixTextBox" runat="server" Text="<%# SanitizeOutput(View.OrderNumberSerie.Postfix) %>" /></p>
<p>Increment <asp:TextBox ID="IncrementTextBox" runat="server" Text="<%# View.OrderNumberSerie.Increment %>" /></p>
