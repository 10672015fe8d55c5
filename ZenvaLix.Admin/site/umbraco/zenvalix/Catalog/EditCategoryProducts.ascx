<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.EditCategoryProducts" %>
<asp:Repeater ID="ProductRepeater" runat="server">
    <HeaderTemplate><table class="categoryProducts"><tr><th>SKU</th><th>Name</th><th>Definition</th><th>Price</th></tr></HeaderTemplate>
    <ItemTemplate><tr><td><a href="EditProduct.aspx?id=<%# Eval("ProductId") %>&amp;parentcategoryid=<%= View.Category.CategoryId %>"><%# SanitizeOutput(Eval("Sku")) %></a></td><td><%# SanitizeOutput(Eval("Name")) %></td><td><%# SanitizeOutput(Eval("ProductDefinitionDisplayName")) %></td><td><%# Eval("PriceAmount") %> <%# Currency %></td></tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
</asp:Repeater>
