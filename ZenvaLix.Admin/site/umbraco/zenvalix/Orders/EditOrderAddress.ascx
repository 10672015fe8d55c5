<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Orders.EditOrderAddress" %>
<asp:PlaceHolder ID="NotEditableFields" runat="server">
    <div class="address">
        <%# TextSanitizer.SanitizeOutput(OrderAddress.FirstName) %> <%# TextSanitizer.SanitizeOutput(OrderAddress.LastName) %><br />
        <%# TextSanitizer.SanitizeOutput(OrderAddress.CompanyName) %><br />
        <%# TextSanitizer.SanitizeOutput(OrderAddress.Line1) %><br />
        <%# TextSanitizer.SanitizeOutput(OrderAddress.Line2) %><br />
        <%# TextSanitizer.SanitizeOutput(OrderAddress.PostalCode) %> <%# TextSanitizer.SanitizeOutput(OrderAddress.City) %> <%# TextSanitizer.SanitizeOutput(OrderAddress.State) %><br />
        <%# OrderAddress.Country == null ? "" : TextSanitizer.SanitizeOutput(OrderAddress.Country.Name) %><br />
        <%# TextSanitizer.SanitizeOutput(OrderAddress.EmailAddress) %><br />
        <%# TextSanitizer.SanitizeOutput(OrderAddress.PhoneNumber) %> <%# TextSanitizer.SanitizeOutput(OrderAddress.MobilePhoneNumber) %>
    </div>
    <asp:LinkButton ID="EditAddressLink" runat="server" Text="Edit" CausesValidation="false" OnClick="ToggleEditable" />
</asp:PlaceHolder>
<asp:PlaceHolder ID="EditableFields" runat="server" Visible="false">
    <p><label>First name</label> <asp:TextBox ID="BillingFirstName" runat="server" Text='<%# OrderAddress.FirstName %>' /></p>
    <p><label>Last name</label> <asp:TextBox ID="BillingLastName" runat="server" Text='<%# OrderAddress.LastName %>' /></p>
    <p><label>Company</label> <asp:TextBox ID="CompanyName" runat="server" Text='<%# OrderAddress.CompanyName %>' /></p>
    <p><label>Address</label> <asp:TextBox ID="AddressLine1" runat="server" Text='<%# OrderAddress.Line1 %>' /></p>
    <p><label></label> <asp:TextBox ID="AddressLine2" runat="server" Text='<%# OrderAddress.Line2 %>' /></p>
    <p><label>Postal code</label> <asp:TextBox ID="PostalCode" runat="server" Text='<%# OrderAddress.PostalCode %>' /></p>
    <p><label>City</label> <asp:TextBox ID="City" runat="server" Text='<%# OrderAddress.City %>' /></p>
    <p><label>State</label> <asp:TextBox ID="State" runat="server" Text='<%# OrderAddress.State %>' /></p>
    <p><label>Country</label> <asp:DropDownList ID="CountryDropDown" runat="server" /></p>
    <p><label>E-mail</label> <asp:TextBox ID="EmailAddress" runat="server" Text='<%# OrderAddress.EmailAddress %>' />
        <asp:RegularExpressionValidator ID="regexEmailValid" runat="server" ControlToValidate="EmailAddress" ValidationExpression="^[^@\s]+@[^@\s]+\.[^@\s]+$" ErrorMessage="Please enter a valid e-mail address." /></p>
    <p><label>Phone</label> <asp:TextBox ID="PhoneNumber" runat="server" Text='<%# OrderAddress.PhoneNumber %>' /></p>
    <p><label>Mobile phone</label> <asp:TextBox ID="MobilePhoneNumber" runat="server" Text='<%# OrderAddress.MobilePhoneNumber %>' /></p>
    <asp:LinkButton ID="CancelEditLink" runat="server" Text="Cancel" CausesValidation="false" OnClick="ToggleEditable" />
</asp:PlaceHolder>
