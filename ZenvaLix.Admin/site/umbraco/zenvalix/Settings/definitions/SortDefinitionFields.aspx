<%@ Page Language="C#" MasterPageFile="../../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.Settings.Definitions.SortDefinitionFields" %>
<%@ Register TagPrefix="zl" TagName="Sorter" Src="../../Controls/Sorter.ascx" %>
<asp:Content ContentPlaceHolderID="HeaderLabel" runat="server"><asp:Localize ID="Localize1" runat="server" Text="Sort fields" /></asp:Content>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">
    <zl:Sorter ID="Sorter" runat="server" DataSource="<%# Fields %>" />
</asp:Content>
