<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Analytics.ProductTop10" %>
<p>Store <asp:DropDownList ID="ProductCatalogGroupDropDownList" runat="server" DataTextField="Name" DataValueField="ProductCatalogGroupId" />
<asp:Button ID="ReportButton" runat="server" Text="Show" /></p>
<asp:Panel ID="ReportPanel" runat="server" Visible="false">
<asp:Repeater ID="ProductTop10Repeater" runat="server">
    <HeaderTemplate><table class="productTop10"><tr><th>SKU</th><th>Variant</th><th>Product</th><th>Sold</th><th>Revenue</th><th>Currency</th></tr></HeaderTemplate>
    <ItemTemplate><tr><td><%# SanitizeOutput(Convert.ToString(Eval("Sku"))) %></td><td><%# SanitizeOutput(Convert.ToString(Eval("VariantSku"))) %></td><td><%# SanitizeOutput(Convert.ToString(Eval("ProductName"))) %></td><td><%# Eval("TotalSales") %></td><td><%# Eval("TotalRevenue") %></td><td><%# Eval("Currency") %></td></tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
</asp:Repeater>
</asp:Panel>
