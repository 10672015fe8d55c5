<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.EditProductRelations" %>
<asp:Repeater runat="server" DataSource="<%# RelatedProducts %>">
    <HeaderTemplate><table class="productRelations"><tr><th>Relation</th><th>SKU</th><th>Name</th><th></th></tr></HeaderTemplate>
    <ItemTemplate><tr><td><%# TextSanitizer.SanitizeOutput((string)Eval("ProductRelationTypeName")) %></td>
        <td><a href="<%# GetProductEditorUrl() %>?id=<%# GetProductFamilyId((ZenvaLix.EntitiesV2.Product)Eval("Product")) %>&amp;parentcategoryid=<%# Eval("ParentCategoryId") %>"><%# GetSku((ZenvaLix.EntitiesV2.Product)Eval("Product")) %></a></td>
        <td><%# TextSanitizer.SanitizeOutput((string)Eval("Product.Name")) %></td>
        <td><asp:ImageButton ID="DeleteButton" runat="server" ImageUrl="../images/ui/delete.png" AlternateText="Delete" CommandArgument='<%# Eval("ProductRelationId") %>' OnClick="DeleteButton_Clicked" /></td></tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
</asp:Repeater>
