<%@ Page Language="C#" MasterPageFile="../../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.ZenvaLix.Settings.Definitions.SortDefinitionRelations" %>
<%@ Import Namespace="System.Linq" %>
<%@ Register TagPrefix="zl" TagName="Sorter" Src="../../Controls/Sorter.ascx" %>
<asp:Content ContentPlaceHolderID="HeaderLabel" runat="server"><asp:Localize ID="Localize1" runat="server" Text="Sort inherited definitions" /></asp:Content>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">
    <zl:Sorter ID="Sorter" runat="server" DataSource='<%# ProductDefinitionRelations.Cast<ZenvaLix.EntitiesV2.ISortable>() %>' />
</asp:Content>
