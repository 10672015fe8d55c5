<%@ Page Language="C#" MasterPageFile="../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.SortCampaignItems" %>
<%@ Import Namespace="System.Linq" %>
<%@ Register TagPrefix="zl" TagName="Sorter" Src="../Controls/Sorter.ascx" %>
<asp:Content ContentPlaceHolderID="HeaderLabel" runat="server">Sort the items of <%: Campaign.Name %></asp:Content>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">
    <zl:Sorter ID="Sorter" runat="server" DataSource='<%# CampaignItems.Where(x => !x.Deleted).OrderBy(x => x.Priority).Cast<ZenvaLix.EntitiesV2.ISortable>() %>' />
</asp:Content>
