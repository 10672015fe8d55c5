<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Orders.CreateShippingMethod" %>
<p>Name <asp:TextBox ID="NameTextBox" runat="server" />
<asp:CustomValidator runat="server" ControlToValidate="NameTextBox" OnServerValidate="NameValidator_ServerValidate" ErrorMessage="A shipping method with this name exists." /></p>
<asp:Button ID="CreateButton" runat="server" Text="Create" OnClick="CreateButton_Clicked" />
