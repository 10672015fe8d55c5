<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets.ProductCatalogGroupUi" %>
<asp:PlaceHolder ID="NoProductCatalogGroupSelectedPlaceHolder" runat="server"><asp:Localize ID="NoProductCatalogGroupSelectedLabel" runat="server" Text="No store selected." /></asp:PlaceHolder>
<asp:PlaceHolder ID="ProductCatalogGroupInfoPlaceHolder" runat="server" Visible="false"><asp:Localize ID="NameLabel" runat="server" Text="Store:" /> <asp:Label ID="ProductCatalogGroupNameLabel" runat="server" /></asp:PlaceHolder>
<asp:ImageButton ID="SelectProductCatalogGroupButton" runat="server" AlternateText="Select" />
<asp:ImageButton ID="DeleteTargetButton" runat="server" AlternateText="Delete" CausesValidation="false" OnClick="DeleteTargetButton_Click" />
