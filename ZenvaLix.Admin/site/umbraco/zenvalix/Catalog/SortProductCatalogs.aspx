<%@ Page Language="C#" MasterPageFile="../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.Catalog.SortProductCatalogs" %>
<%@ Register TagPrefix="zl" TagName="Sorter" Src="../Controls/Sorter.ascx" %>
<asp:Content ContentPlaceHolderID="HeaderLabel" runat="server">Sort</asp:Content>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server"><zl:Sorter ID="Sorter" runat="server" DataSource="<%# ProductCatalogs %>" /></asp:Content>
