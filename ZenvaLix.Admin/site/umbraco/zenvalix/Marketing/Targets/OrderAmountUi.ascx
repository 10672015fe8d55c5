<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets.OrderAmountUi" %>
<asp:PlaceHolder ID="NonEditModePlaceHolder" runat="server"><asp:Localize ID="Localize1" runat="server" Text="Order amount at least:" /> <asp:Label ID="MinOrderAmountLabel" runat="server" /></asp:PlaceHolder>
<asp:PlaceHolder ID="EditModePlaceHolder" runat="server" Visible="false">
    <asp:TextBox ID="MinOrderAmountText" runat="server" />
    <asp:RegularExpressionValidator ID="DecimalValidator" runat="server" ControlToValidate="MinOrderAmountText" ValidationExpression="^\d+([.,]\d+)?$" />
    <asp:RequiredFieldValidator ID="RequiredValidator" runat="server" ControlToValidate="MinOrderAmountText" />
</asp:PlaceHolder>
<asp:ImageButton ID="EditButton" runat="server" AlternateText="Edit" CausesValidation="false" OnClick="EditButton_Click" />
<asp:ImageButton ID="SaveButton" runat="server" AlternateText="Save" Visible="false" OnClick="SaveButton_Click" />
<asp:ImageButton ID="DeleteButton" runat="server" AlternateText="Delete" CausesValidation="false" OnClick="DeleteButton_Click" />
