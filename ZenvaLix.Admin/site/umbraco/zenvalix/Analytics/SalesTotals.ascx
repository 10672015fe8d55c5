<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Analytics.SalesTotals" %>
<div id="SalesStrip" runat="server"></div>
<asp:Panel ID="ReportPanel" runat="server" Visible="false">
<asp:Repeater ID="SalesTotalRepeater" runat="server">
    <HeaderTemplate><table class="salesTotals"><tr><th>Store</th><th>Currency</th><th>Sales</th><th>VAT</th><th>Tax</th><th>Shipping</th></tr></HeaderTemplate>
    <ItemTemplate><tr><td><%# SanitizeOutput(Convert.ToString(Eval("Name"))) %></td><td><%# Eval("Currency") %></td><td><%# Eval("Revenue") %></td><td><%# Eval("VATTotal") %></td><td><%# Eval("TaxTotal") %></td><td><%# Eval("ShippingTotal") %></td></tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
</asp:Repeater>
</asp:Panel>
