<%@ Control Language="C#" Inherits="PelbeRen.Umbraco.ZenvaLix.Settings.Definitions.EditDataTypeEnumDescription" %>
<p>Display name <asp:TextBox ID="DisplayNameTextBox" runat="server" Text="<%# Description.DisplayName %>" /></p>
<p>Description <asp:TextBox ID="DescriptionTextBox" runat="server" TextMode="MultiLine" Text="<%# Description.Description %>" /></p>
