<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets.VoucherUi" %>
<asp:PlaceHolder ID="NoVouchersAddedPlaceHolder" runat="server"><asp:Localize ID="NoVouchersAddedLabel" runat="server" Text="No voucher codes added." /></asp:PlaceHolder>
<asp:PlaceHolder ID="VouchersPlaceHolder" runat="server" Visible="false">
    <p>Latest code: <asp:Label ID="lblVoucherName" runat="server" CssClass="voucherCode" /></p>
    <p>Codes: <asp:Label ID="lblVoucherCodes" runat="server" CssClass="voucherCodes" /></p>
    <p>Unused codes: <asp:Label ID="lblMaxUsesLeft" runat="server" CssClass="unusedVoucherCodes" /></p>
    <asp:ImageButton ID="exportVoucherButton" runat="server" AlternateText="Export" CausesValidation="false" />
</asp:PlaceHolder>
<asp:ImageButton ID="editVoucherButton" runat="server" AlternateText="Codes" />
<asp:ImageButton ID="deleteVoucherButton" runat="server" AlternateText="Delete" CausesValidation="false" OnClick="DeleteVoucherButton_Click" />
