<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Settings.Email.EditEmailProfileContent" %>
<p><asp:Localize ID="Localize1" runat="server" meta:resourcekey="Subject" Text="Subject" /> <asp:TextBox ID="SubjectTextBox" runat="server" />
<asp:RequiredFieldValidator ID="SubjectRequiredFieldValidator" runat="server" ControlToValidate="SubjectTextBox" /></p>
<p><asp:Localize ID="Localize2" runat="server" Text="Content" /> <asp:PlaceHolder ID="ContentPicker" runat="server" /></p>
