<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.EditProductVariants" %>
<%@ Register TagPrefix="zl" Namespace="ZenvaLix.Presentation.Web.Controls" Assembly="ZenvaLix.Presentation" %>
<zl:BulkEditGridView ID="VariantsGridView" runat="server" AutoGenerateColumns="false" DataSource="<%# Variants %>" AllowPaging="true" PageSize="20" OnPageIndexChanging="VariantsGrid_OnPageIndexChanging">
    <Columns>
        <asp:TemplateField HeaderText="Variant SKU"><ItemTemplate>
            <asp:HiddenField ID="ProductIdHiddenField" runat="server" Value='<%# Eval("ProductId") %>' />
            <asp:TextBox ID="VariantSkuTextBox" runat="server" Text='<%# Eval("VariantSku") %>' />
            <asp:CustomValidator ID="UniqueVariantSkuValidator" runat="server" ControlToValidate="VariantSkuTextBox" OnServerValidate="UniqueVariantSkuValidator_Validate" ErrorMessage="The variant SKU is used twice." Text="*" />
        </ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Name"><ItemTemplate><asp:TextBox ID="NameTextBox" runat="server" Text='<%# Eval("Name") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField><ItemTemplate>
            <asp:PlaceHolder runat="server" Visible='<%# (int)Eval("ProductId") > 0 %>'>
                <a href="<%# GetVariantPriceEditorUrl((ZenvaLix.EntitiesV2.Product)Container.DataItem) %>">Prices</a>
                <a href="<%# GetVariantDescriptionEditorUrl((ZenvaLix.EntitiesV2.Product)Container.DataItem) %>">Descriptions</a>
                <asp:LinkButton ID="DeleteButton" runat="server" CommandName="Delete" Visible="<%# CanDeleteProduct() %>" Text="Delete" />
            </asp:PlaceHolder>
        </ItemTemplate></asp:TemplateField>
    </Columns>
</zl:BulkEditGridView>
