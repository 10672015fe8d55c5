<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.Awards.FreeGiftAwardUi" %>
<asp:PlaceHolder ID="NoProductSelectedPlaceHolder" runat="server"><asp:Localize ID="NoProductSelectedLabel" runat="server" Text="No product selected." /></asp:PlaceHolder>
<asp:PlaceHolder ID="ProductInfoPlaceHolder" runat="server" Visible="false">
    <asp:Localize ID="NameLabel" runat="server" Text="Product:" /> <asp:Label ID="ProductNameLabel" runat="server" />
    <asp:Localize ID="SkuLabel" runat="server" Text="SKU:" /> <asp:Label ID="ProductSkuLabel" runat="server" />
    <asp:PlaceHolder ID="VariantSkuPlaceholder" runat="server" Visible="false"><asp:Localize ID="VariantSkuLabel" runat="server" Text="Variant:" /> <asp:Label ID="ProductVariantSkuLabel" runat="server" /></asp:PlaceHolder>
</asp:PlaceHolder>
<asp:ImageButton ID="SelectProductButton" runat="server" AlternateText="Select" />
<asp:ImageButton ID="DeleteTargetButton" runat="server" AlternateText="Delete" CausesValidation="false" OnClick="DeleteTargetButton_Click" />
