<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Orders.CreateCurrency" %>
<p>ISO code <asp:TextBox ID="NameTextBox" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="NameTextBox" ErrorMessage="Enter an ISO code." />
<asp:CustomValidator runat="server" ControlToValidate="NameTextBox" OnServerValidate="NameValidator_ServerValidate" ErrorMessage="A currency with this ISO code exists." /></p>
<asp:Button ID="CreateButton" runat="server" Text="Create" OnClick="CreateButton_Clicked" />
