<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Orders.SearchOrders" %>
<div class="propertyPane">
    <p><label>Order number</label> <asp:TextBox ID="OrderNumberTextBox" runat="server" /></p>
    <p><label>First name</label> <asp:TextBox ID="CustomerFirstNameTextBox" runat="server" /></p>
    <p><label>Last name</label> <asp:TextBox ID="CustomerLastNameTextBox" runat="server" /></p>
    <p><label>E-mail</label> <asp:TextBox ID="EmailTextBox" runat="server" /></p>
    <p><label>Phone number</label> <asp:TextBox ID="PhoneNumberTextBox" runat="server" /></p>
    <p><label>Payment reference</label> <asp:TextBox ID="PaymentReferenceTextBox" runat="server" /></p>
    <p><label>Status</label> <asp:DropDownList ID="OrderStatusDropDown" runat="server" DataTextField="Name" DataValueField="OrderStatusId" /></p>
    <p><label>Store</label> <asp:DropDownList ID="GroupDropDown" runat="server" DataTextField="Name" DataValueField="ProductCatalogGroupId" /></p>
    <asp:Button ID="SearchButton" runat="server" Text="Search" OnClick="SearchButton_Clicked" />
</div>
<asp:Panel ID="SearchResultsPane" runat="server" Visible="false">
    <asp:Repeater ID="OrdersRepeater" runat="server">
        <HeaderTemplate><table class="orders"><tr><th>Order number</th><th>Customer</th><th>Status</th><th>Submitted</th><th>Store</th><th>Total</th></tr></HeaderTemplate>
        <ItemTemplate><tr>
            <td><a href="editorder.aspx?id=<%# Eval("OrderId") %>"><%# SanitizeOutput((string)Eval("OrderNumber")) %></a></td>
            <td><%# SanitizeOutput((string)Eval("CustomerName")) %></td>
            <td><%# SanitizeOutput((string)Eval("OrderStatus")) %></td>
            <td><%# Eval("Submitted") %></td>
            <td><%# SanitizeOutput((string)Eval("StoreName")) %></td>
            <td><%# GetOrderTotal(Container.DataItem) %> <%# SanitizeOutput((string)Eval("Currency")) %></td>
        </tr></ItemTemplate>
        <FooterTemplate></table></FooterTemplate>
    </asp:Repeater>
</asp:Panel>
