<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Definitions.CreateDefinitionField" %>
<p><asp:Localize ID="Localize2" runat="server" Text="Name" /> <asp:TextBox ID="NameTextBox" runat="server" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="NameTextBox" ErrorMessage="Enter a name." />
<asp:RegularExpressionValidator ID="NameValidator" runat="server" ControlToValidate="NameTextBox" ValidationExpression="[A-Za-z][A-Za-z0-9_]*" ErrorMessage="A field's name is letters, digits and underscores, beginning with a letter." />
<asp:CustomValidator ID="UniqueFieldNameCustomValidatator" runat="server" ControlToValidate="NameTextBox" OnServerValidate="UniqueFieldNameCustomValidatator_ValidateUniqueName" /></p>
<p><asp:Localize ID="Localize1" runat="server" Text="Data type" /> <asp:DropDownList ID="DataTypeDropDownList" runat="server" DataTextField="TypeName" DataValueField="DataTypeId" /></p>
<asp:Button ID="CreateButton" runat="server" Text="Create" OnClick="CreateButton_Clicked" />
