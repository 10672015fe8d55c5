<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.Awards.AmountOffUnitUi" %>
<asp:PlaceHolder ID="NonEditModePlaceHolder" runat="server">Amount off each unit: <asp:Label ID="AmountOffUnitLabel" runat="server" /></asp:PlaceHolder>
<asp:PlaceHolder ID="EditModePlaceHolder" runat="server" Visible="false">
    <asp:TextBox ID="AmountOffUnitText" runat="server" />
    <asp:RegularExpressionValidator ID="DecimalValidator" runat="server" ControlToValidate="AmountOffUnitText" ValidationExpression="^\d+([.,]\d+)?$" />
    <asp:RequiredFieldValidator ID="RequiredValidator" runat="server" ControlToValidate="AmountOffUnitText" />
</asp:PlaceHolder>
<asp:ImageButton ID="EditButton" runat="server" AlternateText="Edit" CausesValidation="false" OnClick="EditButton_Click" />
<asp:ImageButton ID="SaveButton" runat="server" AlternateText="Save" Visible="false" OnClick="SaveButton_Click" />
<asp:ImageButton ID="DeleteButton" runat="server" AlternateText="Delete" CausesValidation="false" OnClick="DeleteButton_Click" />
