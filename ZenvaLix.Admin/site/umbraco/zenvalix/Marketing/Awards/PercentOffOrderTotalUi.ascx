<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.Awards.PercentOffOrderTotalUi" %>
Off the order total: <asp:Label ID="PercentOffOrderTotalLabel" runat="server" />
<asp:PlaceHolder ID="EditModePlaceHolder" runat="server" Visible="false">
    <asp:TextBox ID="PercentOffOrderTotalText" runat="server" /> %
    <asp:RangeValidator ID="PercentOffRangeValidator" runat="server" ControlToValidate="PercentOffOrderTotalText" Type="Double" MinimumValue="0" MaximumValue="100" />
    <asp:RequiredFieldValidator ID="RequiredValidator" runat="server" ControlToValidate="PercentOffOrderTotalText" />
</asp:PlaceHolder>
<asp:ImageButton ID="EditButton" runat="server" AlternateText="Edit" CausesValidation="false" OnClick="EditButton_Click" />
<asp:ImageButton ID="SaveButton" runat="server" AlternateText="Save" Visible="false" OnClick="SaveButton_Click" />
<asp:ImageButton ID="DeleteButton" runat="server" AlternateText="Delete" CausesValidation="false" OnClick="DeleteButton_Click" />
