<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets.ProductUi" %>
<asp:PlaceHolder ID="NoProductSelectedPlaceHolder" runat="server"><asp:Localize ID="NoProductSelectedLabel" runat="server" Text="No product selected." /></asp:PlaceHolder>
<asp:Repeater ID="ProductTargetsRepeater" runat="server" Visible="false">
    <ItemTemplate><div class="product"><%# SanitizeOutput((string)Eval("Name")) %> (<%# SanitizeOutput((string)Eval("Sku") + GetSku(Eval("VariantSku"))) %>)</div></ItemTemplate>
</asp:Repeater>
<asp:ImageButton ID="SelectProductButton" runat="server" AlternateText="Select" />
<asp:ImageButton ID="DeleteTargetButton" runat="server" AlternateText="Delete" CausesValidation="false" OnClick="DeleteTargetButton_Click" />
