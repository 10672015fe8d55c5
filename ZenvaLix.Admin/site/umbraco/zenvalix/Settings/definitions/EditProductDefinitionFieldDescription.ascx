<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Definitions.EditProductDefinitionFieldDescription" %>
<p><asp:Localize ID="Localize1" runat="server" Text="Display name" /> <asp:TextBox ID="DisplayNameTextBox" runat="server" Text="<%# SanitizeOutput(Description.DisplayName) %>" />
<asp:RequiredFieldValidator ID="RequiredFieldValidator1" runat="server" ControlToValidate="DisplayNameTextBox" ErrorMessage="Enter a display name." /></p>
<p><asp:Localize ID="Localize2" runat="server" Text="Description" /> <asp:TextBox ID="DescriptionTextBox" runat="server" TextMode="MultiLine" Text="<%# SanitizeOutput(Description.Description) %>" /></p>
