<%@ Page Language="C#" MasterPageFile="../../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.ZenvaLix.Catalog.Dialogs.SelectFreeGiftProduct" %>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">
    <asp:Localize ID="Localize5" runat="server" Text="Free gift" />
    <asp:PlaceHolder ID="ProductSelectorPlaceHolder" runat="server" />
    <asp:Button ID="SaveButton" runat="server" OnClick="SaveButton_Clicked" />
</asp:Content>
