<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.EditProductPricing" %>
<%@ Register TagPrefix="zl" Namespace="ZenvaLix.Presentation.Web.Controls" Assembly="ZenvaLix.Presentation" %>
<zl:BulkEditGridView ID="PriceGroupGridView" runat="server" AutoGenerateColumns="false" DataSource="<%# PriceGroups %>">
    <Columns>
        <asp:TemplateField HeaderText="Price group"><ItemTemplate><%# GetSanitizedOutput((string)Eval("Name")) %><asp:HiddenField ID="PriceGroupIdHiddenField" runat="server" Value='<%# Eval("PriceGroupId") %>' /></ItemTemplate></asp:TemplateField>
        <asp:TemplateField HeaderText="Price"><ItemTemplate><asp:TextBox ID="ProductPriceTextBox" runat="server" Text='<%# GetSinglePriceForPriceGroup((int)Eval("PriceGroupId")) %>' /></ItemTemplate></asp:TemplateField>
    </Columns>
</zl:BulkEditGridView>
