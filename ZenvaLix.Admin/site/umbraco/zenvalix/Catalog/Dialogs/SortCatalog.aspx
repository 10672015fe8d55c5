<%@ Page Language="C#" MasterPageFile="../../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.Catalog.Dialogs.SortCatalog" %>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">
    <asp:Literal ID="lt_nodes" runat="server" />
    <asp:TextBox ID="NewSortOrder" runat="server" />
    <asp:Button ID="SaveButton" runat="server" Text="Save" OnClick="SaveButton_Clicked" />
</asp:Content>
