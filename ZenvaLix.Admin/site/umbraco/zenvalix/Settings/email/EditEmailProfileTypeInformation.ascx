<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Email.EditEmailProfileTypeInformation" %>
<p>From name <asp:TextBox ID="FromNameTextBox" runat="server" Text="<%# SanitizeOutput(View.EmailProfileInformation.FromName) %>" /></p>
<p>From address <asp:TextBox ID="FromAddressTextBox" runat="server" Text="<%# SanitizeOutput(View.EmailProfileInformation.FromAddress) %>" /></p>
<p>Cc <asp:TextBox ID="CcAddressTextBox" runat="server" Text="<%# SanitizeOutput(View.EmailProfileInformation.CcAddress) %>" /></p>
<p>Bcc <asp:TextBox ID="BccAddressTextBox" runat="server" Text="<%# SanitizeOutput(View.EmailProfileInformation.BccAddress) %>" /></p>
