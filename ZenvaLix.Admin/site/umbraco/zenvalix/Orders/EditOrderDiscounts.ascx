<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Orders.EditOrderDiscounts" %>
<%@ Import Namespace="ZenvaLix.EntitiesV2" %>
<asp:Repeater ID="DiscountRepeater" runat="server" DataSource='<%# Discounts %>' OnItemCommand="DiscountRepeater_ItemCommand" OnItemDataBound="DiscountRepeater_DataBound">
    <HeaderTemplate><table class="discounts"><tr><th>Campaign</th><th>Campaign item</th><th>Description</th><th>Amount off</th><th></th></tr></HeaderTemplate>
    <ItemTemplate><tr class="<%# GetRowClass() %>">
        <td><asp:HiddenField ID="DiscountId" runat="server" Value='<%# ((Discount)Container.DataItem).DiscountId %>' />
            <asp:TextBox ID="CampaignNameTextBox" runat="server" Enabled='<%# IsEditable %>' Text='<%# ((Discount)Container.DataItem).CampaignName %>' /></td>
        <td><asp:TextBox ID="CampaignItemNameTextBox" runat="server" Enabled='<%# IsEditable %>' Text='<%# ((Discount)Container.DataItem).CampaignItemName %>' /></td>
        <td><asp:TextBox ID="DescriptionTextBox" runat="server" Enabled='<%# IsEditable %>' Text='<%# ((Discount)Container.DataItem).Description %>' /></td>
        <td><asp:TextBox ID="AmountOffTotal" runat="server" Enabled='<%# IsEditable %>' Text='<%# ((Discount)Container.DataItem).AmountOffTotal.ToString("0.00") %>' /></td>
        <td><asp:ImageButton ID="imbDelete" runat="server" AlternateText="Delete" Visible='<%# IsEditable %>' CausesValidation="false" CommandArgument='<%# ((Discount)Container.DataItem).DiscountId %>' /></td>
    </tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
</asp:Repeater>
