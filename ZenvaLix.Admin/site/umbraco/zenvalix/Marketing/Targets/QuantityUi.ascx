<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Umbraco.ZenvaLix.Marketing.Targets.QuantityUi" %>
<asp:PlaceHolder ID="NonEditModePlaceHolder" runat="server"><asp:Literal ID="ReadOnlyMessage" runat="server" /></asp:PlaceHolder>
<asp:PlaceHolder ID="EditModePlaceHolder" runat="server" Visible="false">
    <asp:TextBox ID="MinQuantityText" runat="server" />
    <asp:RangeValidator ID="QuantityValidator" runat="server" ControlToValidate="MinQuantityText" Type="Integer" MinimumValue="0" MaximumValue="2147483647" />
    <asp:RequiredFieldValidator ID="RequiredValidator" runat="server" ControlToValidate="MinQuantityText" />
    <asp:DropDownList ID="TargetOrderLineOrOrderDropDownList" runat="server" />
</asp:PlaceHolder>
<asp:ImageButton ID="EditButton" runat="server" AlternateText="Edit" CausesValidation="false" OnClick="EditButton_Click" />
<asp:ImageButton ID="SaveButton" runat="server" AlternateText="Save" Visible="false" OnClick="SaveButton_Click" />
<asp:ImageButton ID="DeleteButton" runat="server" AlternateText="Delete" CausesValidation="false" OnClick="DeleteButton_Click" />
