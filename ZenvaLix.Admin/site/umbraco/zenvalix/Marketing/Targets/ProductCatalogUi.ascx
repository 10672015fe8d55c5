<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets.ProductCatalogUi" %>
<asp:PlaceHolder ID="NoProductCatalogSelectedPlaceHolder" runat="server"><asp:Localize ID="NoProductCatalogSelectedLabel" runat="server" Text="No catalog selected." /></asp:PlaceHolder>
<asp:PlaceHolder ID="ProductCatalogInfoPlaceHolder" runat="server" Visible="false"><asp:Localize ID="NameLabel" runat="server" Text="Catalog:" /> <asp:Label ID="ProductCatalogNameLabel" runat="server" /></asp:PlaceHolder>
<asp:ImageButton ID="SelectProductCatalogButton" runat="server" AlternateText="Select" />
<asp:ImageButton ID="DeleteTargetButton" runat="server" AlternateText="Delete" CausesValidation="false" OnClick="DeleteTargetButton_Click" />
