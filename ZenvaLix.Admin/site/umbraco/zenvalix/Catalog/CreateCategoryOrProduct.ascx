<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.CreateCategoryOrProduct" %>
<asp:ValidationSummary runat="server" CssClass="validationSummary" />
<asp:RadioButtonList ID="CreateType" runat="server" AutoPostBack="true" OnSelectedIndexChanged="CreateType_Changed" />
<p><asp:Localize ID="NameLocalize" runat="server" /> <asp:TextBox ID="NameTextBox" runat="server" />
    <asp:RequiredFieldValidator ID="NameRequiredFieldValidator" runat="server" ControlToValidate="NameTextBox" ErrorMessage="Enter a name." Display="None" />
    <asp:CustomValidator ID="UniqueNameServerValidator" runat="server" ControlToValidate="NameTextBox" OnServerValidate="UniqueName_ServerValidate" ErrorMessage="Another category of this catalog has this name." Display="None" />
    <asp:CustomValidator ID="UniqueSkuServerValidator" runat="server" ControlToValidate="NameTextBox" OnServerValidate="UniqueSku_ServerValidate" ErrorMessage="Another product has this SKU." Display="None" />
    <asp:CustomValidator ID="SkuLengthValidator" runat="server" ControlToValidate="NameTextBox" OnServerValidate="SkuLength_ServerValidate" ErrorMessage="A SKU has at most 30 characters." Display="None" /></p>
<p>Definition <asp:DropDownList ID="DefinitionDropDown" runat="server" DataTextField="Name" DataValueField="Id" /></p>
<asp:Button ID="CreateButton" runat="server" Text="Create" OnClick="CreateButton_Clicked" />
