<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Orders.EditOrderPayments" %>
<asp:Repeater ID="PaymentRepeater" runat="server">
    <HeaderTemplate><table class="payments"><tr><th>Payment method</th><th>Amount</th><th>Status</th><th>Transaction</th><th>Reference</th><th>Created</th></tr></HeaderTemplate>
    <ItemTemplate><tr>
        <td><%# SanitizeOutput(AsPayment(Container.DataItem).PaymentMethodName) %></td>
        <td><%# AsPayment(Container.DataItem).Amount.ToString("0.00") %></td>
        <td><%# AsPaymentStatus(Container.DataItem) == null ? "" : SanitizeOutput(AsPaymentStatus(Container.DataItem).Name) %></td>
        <td><%# SanitizeOutput(AsPayment(Container.DataItem).TransactionId) %></td>
        <td><%# SanitizeOutput(AsPayment(Container.DataItem).ReferenceId) %></td>
        <td><%# AsPayment(Container.DataItem).Created %></td>
    </tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
</asp:Repeater>
