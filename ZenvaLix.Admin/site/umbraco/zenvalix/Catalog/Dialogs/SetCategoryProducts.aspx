<%@ Page Language="C#" MasterPageFile="../../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.ZenvaLix.Catalog.Dialogs.SetCategoryProducts" %>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">
    <p><asp:Localize ID="Localize1" runat="server" Text="Products in" /> <asp:Label ID="categoryName" runat="server" /></p>
    <asp:Localize ID="Localize2" runat="server" /><asp:Localize ID="Localize3" runat="server" /><asp:Localize ID="Localize5" runat="server" />
    <asp:PlaceHolder ID="ProductsPlaceHolder" runat="server" />
    <asp:CustomValidator ID="ProductCategoriesValidator" runat="server" OnServerValidate="OnServerValidate" />
    <asp:Button ID="SaveButton" runat="server" Text="Save" OnClick="SaveButton_Clicked" />
</asp:Content>
