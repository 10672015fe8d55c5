<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Definitions.CreateDefinition" %>
<p>Name <asp:TextBox ID="NameTextBox" runat="server" />
<asp:RequiredFieldValidator runat="server" ControlToValidate="NameTextBox" ErrorMessage="Enter a name." />
<asp:CustomValidator ID="UniqueNameCustomValidator" runat="server" ControlToValidate="NameTextBox" OnServerValidate="UniqeNameCustomVallidator_ServerValidate" ErrorMessage="A definition with this name exists." /></p>
<asp:CustomValidator ID="LicenseCustomValidator" runat="server" OnServerValidate="LicenseCustomValidator_ServerValidate" ErrorMessage="The licence allows no more definitions of this kind." />
<asp:Button ID="CreateButton" runat="server" Text="Create" OnClick="CreateButton_Clicked" />
