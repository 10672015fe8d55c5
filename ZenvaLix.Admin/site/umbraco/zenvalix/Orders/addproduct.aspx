<%@ Page Language="C#" MasterPageFile="../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.Orders.AddProduct" %>
<asp:Content ContentPlaceHolderID="HeaderLabel" runat="server"><asp:Localize ID="Localize5" runat="server" Text="Add products to the order" /></asp:Content>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">
    <p><asp:Localize ID="Localize1" runat="server" Text="Choose the products and the price group their prices come from." /></p>
    <p><asp:Localize ID="Localize2" runat="server" Text="Price group" /> <asp:DropDownList ID="PriceGroupDropDown" runat="server" /></p>
    <p><asp:Localize ID="Localize3" runat="server" Text="Products" /></p>
    <asp:PlaceHolder ID="MultiProductSelectionPlaceHolder" runat="server" />
    <p><asp:Localize ID="Localize4" runat="server" Text="Each product is added as a new order line of quantity 1." /></p>
    <asp:Button ID="SaveButton" runat="server" Text="Add" OnClick="SaveButton_Clicked" />
</asp:Content>
