<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.Awards.PercentOffOrderLinesUi" %>
<asp:PlaceHolder ID="NonEditModePlaceHolder" runat="server">Off each order line: <asp:Label ID="PercentOffOrderLinesLabel" runat="server" /></asp:PlaceHolder>
<asp:PlaceHolder ID="EditModePlaceHolder" runat="server" Visible="false">
    <asp:TextBox ID="PercentOffOrderLinesText" runat="server" /> %
    <asp:RangeValidator ID="PercentOffRangeValidator" runat="server" ControlToValidate="PercentOffOrderLinesText" Type="Double" MinimumValue="0" MaximumValue="100" />
    <asp:RequiredFieldValidator ID="RequiredValidator" runat="server" ControlToValidate="PercentOffOrderLinesText" />
</asp:PlaceHolder>
<asp:ImageButton ID="EditButton" runat="server" AlternateText="Edit" CausesValidation="false" OnClick="EditButton_Click" />
<asp:ImageButton ID="SaveButton" runat="server" AlternateText="Save" Visible="false" OnClick="SaveButton_Click" />
<asp:ImageButton ID="DeleteButton" runat="server" AlternateText="Delete" CausesValidation="false" OnClick="DeleteButton_Click" />
