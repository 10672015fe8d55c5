<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets.DynamicOrderPropertyUi" %>
<asp:PlaceHolder ID="NonEditModePlaceHolder" runat="server"><asp:Literal ID="ReadOnlyMessage" runat="server" /></asp:PlaceHolder>
<asp:PlaceHolder ID="EditModePlaceHolder" runat="server" Visible="false">
    <asp:TextBox ID="KeyTextBox" runat="server" />
    <asp:DropDownList ID="TargetOrderLineOrOrderDropDownList" runat="server" />
    <asp:DropDownList ID="CompareModeDropDownList" runat="server" DataSource='<%# GetCompareModes() %>' DataTextField="Key" DataValueField="Value" />
    <asp:TextBox ID="TargetValueTextBox" runat="server" />
</asp:PlaceHolder>
<asp:ImageButton ID="EditButton" runat="server" AlternateText="Edit" CausesValidation="false" OnClick="EditButton_Click" />
<asp:ImageButton ID="SaveButton" runat="server" AlternateText="Save" Visible="false" OnClick="SaveButton_Click" />
<asp:ImageButton ID="DeleteButton" runat="server" AlternateText="Delete" CausesValidation="false" OnClick="DeleteButton_Click" />
