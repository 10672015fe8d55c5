<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.Targets.PriceGroupUi" %>
<%@ Register TagPrefix="zp" Namespace="ZenvaLix.Presentation.Web.Controls" Assembly="ZenvaLix.Presentation" %>
<asp:PlaceHolder ID="SelectedPriceGroupPlaceHolder" runat="server">Price group: <asp:Label ID="SelectedPriceGroupLabel" runat="server" /></asp:PlaceHolder>
<asp:PlaceHolder ID="SelectPriceGroupPlaceHolder" runat="server" Visible="false">
    <zp:SafeDropDownList ID="PriceGroupDropDownList" runat="server" DataSource='<%# GetPriceGroups() %>' DataTextField="Name" DataValueField="Name" OnDataBound="PriceGroup_DataBound" />
</asp:PlaceHolder>
<asp:ImageButton ID="EditButton" runat="server" AlternateText="Edit" CausesValidation="false" OnClick="EditButton_Click" />
<asp:ImageButton ID="SaveButton" runat="server" AlternateText="Save" Visible="false" OnClick="SaveButton_Click" />
<asp:ImageButton ID="DeleteTargetButton" runat="server" AlternateText="Delete" CausesValidation="false" OnClick="DeleteTargetButton_Click" />
