<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Orders.EditShippingMethodPrices" %>
<%@ Register TagPrefix="zl" Namespace="ZenvaLix.Presentation.Web.Controls" Assembly="ZenvaLix.Presentation" %>
<zl:BulkEditGridView ID="ShippingMethodPricesGridView" runat="server" DataSource="<%# ShippingMethodPrices %>" AutoGenerateColumns="false">
<Columns>
<asp:TemplateField HeaderText="Price group"><ItemTemplate><%# SanitizeOutput(((ZenvaLix.EntitiesV2.ShippingMethodPrice)Container.DataItem).PriceGroup.Name) %>
<asp:HiddenField ID="PriceGroupId" runat="server" Value="<%# ((ZenvaLix.EntitiesV2.ShippingMethodPrice)Container.DataItem).PriceGroup.PriceGroupId %>" />
<asp:HiddenField ID="ShippingMethodPriceId" runat="server" Value="<%# ((ZenvaLix.EntitiesV2.ShippingMethodPrice)Container.DataItem).ShippingMethodPriceId %>" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Enabled"><ItemTemplate><asp:CheckBox ID="EnabledCheckBox" runat="server" Checked="<%# ((ZenvaLix.EntitiesV2.ShippingMethodPrice)Container.DataItem).ShippingMethodPriceId != 0 %>" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Price"><ItemTemplate><asp:TextBox ID="PriceTextBox" runat="server" Text="<%# ((ZenvaLix.EntitiesV2.ShippingMethodPrice)Container.DataItem).Price %>" /></ItemTemplate></asp:TemplateField>
</Columns>
</zl:BulkEditGridView>
