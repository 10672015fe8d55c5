<%@ Page Language="C#" MasterPageFile="../../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.Catalog.Dialogs.SelectProductCatalogGroupTarget" %>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">
    <asp:Localize ID="Localize1" runat="server" Text="Stores" />
    <asp:PlaceHolder ID="CatalogsSelector" runat="server" />
    <asp:Button ID="SaveButton" runat="server" OnClick="SaveButton_Clicked" />
</asp:Content>
