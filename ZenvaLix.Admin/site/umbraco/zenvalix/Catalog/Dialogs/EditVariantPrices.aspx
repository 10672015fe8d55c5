<%@ Page Language="C#" MasterPageFile="../../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.Catalog.Dialogs.EditVariantPrices" %>
<%@ Register TagPrefix="zl" TagName="EditProductPricing" Src="../EditProductPricing.ascx" %>
<%@ Register TagPrefix="zl" Namespace="ZenvaLix.Presentation.Web.Controls" Assembly="ZenvaLix.Presentation" %>
<asp:Content ContentPlaceHolderID="HeaderLabel" runat="server"><asp:Localize ID="Localize8" runat="server" Text="Variant prices" /></asp:Content>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">
    <p><asp:Localize ID="subText" runat="server" Text="<%# TextSanitizer.SanitizeOutput(Product.GetSku()) %>" /></p>
    <zl:PropertyPanel ID="PropertyPanel1" runat="server">
        <zl:EditProductPricing ID="EditProductPrices" runat="server" />
    </zl:PropertyPanel>
    <asp:Button ID="SaveButton" runat="server" Text="Save" OnClick="SaveButton_Clicked" />
</asp:Content>
