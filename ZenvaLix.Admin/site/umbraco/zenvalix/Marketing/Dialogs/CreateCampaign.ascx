<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.Dialogs.CreateCampaign" %>
<p>Name <asp:TextBox ID="NameTextBox" runat="server" />
    <asp:CustomValidator runat="server" ControlToValidate="NameTextBox" OnServerValidate="ValidateCampaignName" /></p>
<asp:Button ID="CreateButton" runat="server" Text="Create" OnClick="CreateButton_Clicked" />
