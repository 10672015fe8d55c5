<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.Awards.DiscountSpecificOrderLineUi" %>
<asp:Panel ID="ReadOnlyPanel" runat="server"><asp:Literal ID="ReadOnlyMessageLiteral" runat="server" /></asp:Panel>
<asp:Panel ID="EditorPanel" runat="server" Visible="false">
    <asp:TextBox ID="AmountTextBox" runat="server" />
    <asp:RegularExpressionValidator ID="DecimalValidator" runat="server" ControlToValidate="AmountTextBox" ValidationExpression="^-?\d+([.,]\d+)?$" ErrorMessage="Please enter a number." />
    <asp:RequiredFieldValidator ID="RequiredValidator" runat="server" ControlToValidate="AmountTextBox" ErrorMessage="Please enter a number." />
    <asp:CustomValidator ID="AmountOffBasedOnAmountTypeSelectedValidator" runat="server" ControlToValidate="AmountTextBox" OnServerValidate="AmountOffBasedOnAmountTypeSelectedValidator_Validate" ErrorMessage="A percentage lies between -100 and 100." />
    <asp:DropDownList ID="AmountTypeDropDownList" runat="server" DataTextField="Key" DataValueField="Value" />
    off
    <asp:DropDownList ID="DiscountTargetDropDownList" runat="server" DataTextField="Key" DataValueField="Value" />
    on
    <asp:DropDownList ID="ProductTargetDropDownList" runat="server" DataTextField="Key" DataValueField="Value" />
</asp:Panel>
<asp:ImageButton ID="EditButton" runat="server" AlternateText="Edit" CausesValidation="false" OnClick="EditButton_Click" />
<asp:ImageButton ID="SaveButton" runat="server" AlternateText="Save" Visible="false" OnClick="SaveButton_Click" />
<asp:ImageButton ID="DeleteButton" runat="server" AlternateText="Delete" CausesValidation="false" OnClick="DeleteButton_Click" />
