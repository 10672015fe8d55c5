<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.Dialogs.CreateCampaignItem" %>
<p>Name <asp:TextBox ID="NameTextBox" runat="server" />
    <asp:CustomValidator runat="server" ControlToValidate="NameTextBox" OnServerValidate="ValidateCampaignItem" /></p>
<p>Definition <asp:DropDownList ID="DefinitionDropDown" runat="server" DataTextField="Name" DataValueField="DefinitionId" /></p>
<asp:Button ID="CreateButton" runat="server" Text="Create" OnClick="CreateButton_Clicked" />
