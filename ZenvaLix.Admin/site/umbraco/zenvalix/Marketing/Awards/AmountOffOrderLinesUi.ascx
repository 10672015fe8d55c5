<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.Awards.AmountOffOrderLinesUi" %>
<asp:PlaceHolder ID="NonEditModePlaceHolder" runat="server">Amount off each order line: <asp:Label ID="AmountOffOrderLinesLabel" runat="server" /></asp:PlaceHolder>
<asp:PlaceHolder ID="EditModePlaceHolder" runat="server" Visible="false">
    <asp:TextBox ID="AmountOffOrderLinesText" runat="server" />
    <asp:RegularExpressionValidator ID="DecimalValidator" runat="server" ControlToValidate="AmountOffOrderLinesText" ValidationExpression="^\d+([.,]\d+)?$" />
    <asp:RequiredFieldValidator ID="RequiredValidator" runat="server" ControlToValidate="AmountOffOrderLinesText" />
</asp:PlaceHolder>
<asp:ImageButton ID="EditButton" runat="server" AlternateText="Edit" CausesValidation="false" OnClick="EditButton_Click" />
<asp:ImageButton ID="SaveButton" runat="server" AlternateText="Save" Visible="false" OnClick="SaveButton_Click" />
<asp:ImageButton ID="DeleteButton" runat="server" AlternateText="Delete" CausesValidation="false" OnClick="DeleteButton_Click" />
