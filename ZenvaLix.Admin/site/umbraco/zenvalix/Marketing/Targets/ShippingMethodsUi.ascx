<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets.ShippingMethodsUI" %>
<asp:PlaceHolder ID="SelectedShippingMethodsPlaceHolder" runat="server"><asp:Label ID="SelectedShippingMethodsLabel" runat="server" /></asp:PlaceHolder>
<asp:PlaceHolder ID="SelectShippingMethodsPlaceHolder" runat="server" Visible="false">
    <asp:CheckBoxList ID="ShippingMethodsCheckBoxList" runat="server" DataSource='<%# GetShippingMethods() %>' DataTextField="Name" DataValueField="Name" OnDataBound="ShippingMethods_DataBound" />
</asp:PlaceHolder>
<asp:ImageButton ID="EditButton" runat="server" AlternateText="Edit" CausesValidation="false" OnClick="EditButton_Click" />
<asp:ImageButton ID="SaveButton" runat="server" AlternateText="Save" Visible="false" OnClick="SaveButton_Click" />
<asp:ImageButton ID="DeleteTargetButton" runat="server" AlternateText="Delete" CausesValidation="false" OnClick="DeleteTargetButton_Click" />
