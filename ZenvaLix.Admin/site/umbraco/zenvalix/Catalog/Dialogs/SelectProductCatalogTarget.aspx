<%@ Page Language="C#" MasterPageFile="../../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.Catalog.Dialogs.SelectProductCatalogTarget" %>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">
    <asp:Localize ID="Localize5" runat="server" Text="Catalog" />
    <asp:PlaceHolder ID="CatalogSelectorPlaceHolder" runat="server" />
    <asp:Button ID="SaveButton" runat="server" OnClick="SaveButton_Clicked" />
</asp:Content>
