<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Controls.Sorter" %>
<asp:Repeater ID="SortingRepeater" runat="server" DataSource="<%# DataSource %>">
    <HeaderTemplate><ul class="sorter"></HeaderTemplate>
    <ItemTemplate><li data-id="<%# AsSortable(Container.DataItem).Id %>"><%# HttpUtility.HtmlEncode(AsSortable(Container.DataItem).Name) %></li></ItemTemplate>
    <FooterTemplate></ul></FooterTemplate>
</asp:Repeater>
<asp:TextBox ID="NewSortOrder" runat="server" CssClass="newSortOrder" />
<asp:Button ID="SaveButton" runat="server" OnClick="SaveButton_Click" meta:resourcekey="SaveButton" />
