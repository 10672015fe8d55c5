<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Definitions.CreateDataTypeEnum" %>
<p>Value <asp:TextBox ID="NameTextBox" runat="server" />
<asp:RequiredFieldValidator runat="server" ControlToValidate="NameTextBox" ErrorMessage="Enter a value." />
<asp:CustomValidator runat="server" ControlToValidate="NameTextBox" OnServerValidate="NameValidator_ServerValidate" ErrorMessage="The data type has this value." /></p>
<asp:Button ID="CreateButton" runat="server" Text="Create" OnClick="CreateButton_Clicked" />
