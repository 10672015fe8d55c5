<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Orders.CreateOrderNumber" %>
<p>Name <asp:TextBox ID="NameTextBox" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="NameTextBox" ErrorMessage="Enter a name." />
<asp:CustomValidator runat="server" ControlToValidate="NameTextBox" OnServerValidate="NameValidator_ServerValidate" ErrorMessage="An order number series with this name exists." /></p>
<asp:Button ID="CreateButton" runat="server" Text="Create" OnClick="CreateButton_Clicked" />
