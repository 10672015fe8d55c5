<%@ Page Language="C#" MasterPageFile="../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.Marketing.SortCampaigns" %>
<%@ Import Namespace="System.Linq" %>
<%@ Register TagPrefix="zl" TagName="Sorter" Src="../Controls/Sorter.ascx" %>
<asp:Content ContentPlaceHolderID="HeaderLabel" runat="server"><asp:Localize ID="Localize1" runat="server" Text="Sort campaigns" /></asp:Content>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">
    <zl:Sorter ID="Sorter" runat="server" DataSource='<%# Campaigns.OrderBy(x => x.Priority).Cast<ZenvaLix.EntitiesV2.ISortable>() %>' />
</asp:Content>
