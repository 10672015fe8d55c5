<%@ Page Language="C#" MasterPageFile="../MasterPages/Dialog.master" Inherits="ZenvaLix.Web.UI.Orders.ChangeOrderStatus" %>
<%@ Import Namespace="System.Linq" %>
<asp:Content ContentPlaceHolderID="HeaderLabel" runat="server"><asp:Localize ID="Localize1" runat="server" Text="Change the order status" /></asp:Content>
<asp:Content ContentPlaceHolderID="ContentArea" runat="server">
    <asp:PlaceHolder ID="ChangeStatusPlaceHolder" runat="server">
        <p><asp:Localize ID="Localize8" runat="server" Text="Orders:" /> <%# TextSanitizeOutput(string.Join(", ", PurchaseOrders.Select(x => x.OrderNumber))) %></p>
        <p><asp:Localize ID="Localize2" runat="server" Text="Current status:" /> <%# TextSanitizeOutput(PurchaseOrders.First().OrderStatus.Name) %></p>
        <p><asp:Localize ID="Localize3" runat="server" Text="Moving an order to a status runs that status's pipeline." /></p>
        <p><asp:Localize ID="Localize4" runat="server" Text="New status" /> <asp:DropDownList ID="NewStatusDropDownList" runat="server" DataTextField="Name" DataValueField="OrderStatusId" /></p>
        <asp:Button ID="SaveButton" runat="server" Text="Change status" OnClick="SaveButton_Clicked" />
    </asp:PlaceHolder>
    <asp:PlaceHolder ID="NoAvailableStatusPlaceHolder" runat="server" Visible="false">
        <p><asp:Localize ID="Localize5" runat="server" Text="The order's status can't be changed." /></p>
        <p><asp:Localize ID="Localize6" runat="server" Text="Current status:" /> <%# TextSanitizeOutput(PurchaseOrders.First().OrderStatus.Name) %></p>
        <p><asp:Localize ID="Localize7" runat="server" Text="It allows no change, or no status follows it." /></p>
    </asp:PlaceHolder>
</asp:Content>
