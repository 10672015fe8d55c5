<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Orders.EditOrderAudit" %>
<%@ Import Namespace="ZenvaLix.EntitiesV2" %>
<asp:Repeater ID="Repeater1" runat="server" DataSource='<%# OrderAudits %>'>
    <HeaderTemplate><table class="audit"><tr><th>Date</th><th>By</th><th>Status</th><th>Message</th></tr></HeaderTemplate>
    <ItemTemplate><tr>
        <td><%# ((OrderStatusAudit)Container.DataItem).CreatedOn %></td>
        <td><%# TextSanitizeOutput(((OrderStatusAudit)Container.DataItem).CreatedBy) %></td>
        <td><%# ((OrderStatusAudit)Container.DataItem).NewOrderStatus == null ? "" : TextSanitizeOutput(((OrderStatusAudit)Container.DataItem).NewOrderStatus.Name) %></td>
        <td class="message"><%# TextSanitizeOutput(((OrderStatusAudit)Container.DataItem).Message) %></td>
    </tr></ItemTemplate>
    <FooterTemplate></table></FooterTemplate>
</asp:Repeater>
