<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Definitions.CreateDataType" %>
<p>Name <asp:TextBox ID="NameTextBox" runat="server" />
<asp:RequiredFieldValidator runat="server" ControlToValidate="NameTextBox" ErrorMessage="Enter a name." />
<asp:CustomValidator runat="server" ControlToValidate="NameTextBox" OnServerValidate="NameValidator_ServerValidate" ErrorMessage="A data type with this name exists." /></p>
<p>Definition <asp:DropDownList ID="DefinitionDropDown" runat="server" DataTextField="Name" DataValueField="DefinitionId" /></p>
<asp:Panel ID="PropertyPanel" runat="server" />
<asp:Button ID="CreateButton" runat="server" Text="Create" OnClick="CreateButton_Clicked" />
