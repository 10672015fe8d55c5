<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Orders.EditPaymentMethodPricing" %>
<%@ Register TagPrefix="zl" Namespace="ZenvaLix.Presentation.Web.Controls" Assembly="ZenvaLix.Presentation" %>
<p>Fee percentage <asp:TextBox ID="FeePercentageTextBox" runat="server" Text="<%# View.PaymentMethod.FeePercent %>" /></p>
<zl:BulkEditGridView ID="PaymentMethodPricesGridView" runat="server" DataSource="<%# PaymentMethodFees %>" AutoGenerateColumns="false">
<Columns>
<asp:TemplateField HeaderText="Price group"><ItemTemplate><%# SanitizeOutput(((ZenvaLix.EntitiesV2.PaymentMethodFee)Container.DataItem).PriceGroup.Name) %>
<asp:HiddenField ID="PriceGroupId" runat="server" Value="<%# ((ZenvaLix.EntitiesV2.PaymentMethodFee)Container.DataItem).PriceGroup.PriceGroupId %>" />
<asp:HiddenField ID="PaymentMethodFeeId" runat="server" Value="<%# ((ZenvaLix.EntitiesV2.PaymentMethodFee)Container.DataItem).PaymentMethodFeeId %>" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Enabled"><ItemTemplate><asp:CheckBox ID="EnabledCheckBox" runat="server" Checked="<%# ((ZenvaLix.EntitiesV2.PaymentMethodFee)Container.DataItem).PaymentMethodFeeId != 0 %>" /></ItemTemplate></asp:TemplateField>
<asp:TemplateField HeaderText="Fee"><ItemTemplate><asp:TextBox ID="PriceTextBox" runat="server" Text="<%# ((ZenvaLix.EntitiesV2.PaymentMethodFee)Container.DataItem).Fee %>" /></ItemTemplate></asp:TemplateField>
</Columns>
</zl:BulkEditGridView>
