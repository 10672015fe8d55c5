<%@ Page Language="C#" MasterPageFile="../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.Orders.AddOrder" %>
<asp:Content ContentPlaceHolderID="HeaderLabel" runat="server"><asp:Localize ID="Localize5" runat="server" Text="New order" /></asp:Content>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">
    <asp:ValidationSummary runat="server" />
    <p><asp:Localize ID="Localize1" runat="server" Text="Order number" /> <asp:TextBox ID="OrderNumberTextBox" runat="server" Text="(auto)" />
        <asp:RegularExpressionValidator ID="OrderNumberTextBoxValidator" runat="server" ControlToValidate="OrderNumberTextBox" ValidationExpression="^[^<>]+$" ErrorMessage="The order number holds characters that are not allowed." />
        <asp:CustomValidator ID="UniqueOrderNumberValidator" runat="server" OnServerValidate="OrderNumber_ServerValidate" ErrorMessage="An order with this number already exists." /></p>
    <p><asp:Localize ID="Localize2" runat="server" Text="Status" /> <asp:DropDownList ID="OrderStatusDropDown" runat="server" /></p>
    <p>Store <asp:DropDownList ID="OrderGroupDropDown" runat="server" />
        <asp:CustomValidator ID="HasEditOrderRightsValidator" runat="server" OnServerValidate="EditOrderRights_ServerValidate" /></p>
    <p>Currency <asp:DropDownList ID="CurrencyDropDown" runat="server" /></p>
    <asp:Button ID="SaveButton" runat="server" Text="Create" OnClick="SaveButton_Clicked" />
</asp:Content>
