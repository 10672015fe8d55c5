<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.CreateProductCatalogGroup" %>
<asp:ValidationSummary runat="server" CssClass="validationSummary" />
<p>Name <asp:TextBox ID="NameTextBox" runat="server" />
    <asp:RequiredFieldValidator runat="server" ControlToValidate="NameTextBox" ErrorMessage="Enter a name." Display="None" />
    <asp:CustomValidator ID="UniqueNameValidator" runat="server" ControlToValidate="NameTextBox" OnServerValidate="UniqueNameValidator_ServerValidate" ErrorMessage="Another store has this name." Display="None" /></p>
<p>Definition <asp:DropDownList ID="DefinitionDropDown" runat="server" DataTextField="Name" DataValueField="DefinitionId" /></p>
<asp:CustomValidator ID="CustomValidator1" runat="server" OnServerValidate="LicenseCheckValidator_ServerValidate" ErrorMessage="<%$ Resources:Admin, LicenseMessage %>" Display="None" />
<asp:Button ID="CreateButton" runat="server" Text="Create" OnClick="CreateButton_Clicked" />
