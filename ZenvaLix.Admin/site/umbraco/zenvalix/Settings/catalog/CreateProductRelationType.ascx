<%@ Control Language="C#" Inherits="PelbeRen.UI.Settings.Catalog.CreateProductRelationType" %>
<p>Name <asp:TextBox ID="NameTextBox" runat="server" />
<asp:RequiredFieldValidator ID="NameRequiredFieldValidator" runat="server" ControlToValidate="NameTextBox" ErrorMessage="Enter a name." />
<asp:CustomValidator ID="NameCustomValidator" runat="server" ControlToValidate="NameTextBox" OnServerValidate="NameValidator_ServerValidate" ErrorMessage="A product relation type with this name exists." /></p>
<asp:CustomValidator ID="LicenseCustomValidator" runat="server" OnServerValidate="LicenseValidator_ServerValidate" ErrorMessage="The licence allows no more product relation types." />
<asp:Button ID="CreateButton" runat="server" Text="Create" OnClick="CreateButton_Clicked" />
