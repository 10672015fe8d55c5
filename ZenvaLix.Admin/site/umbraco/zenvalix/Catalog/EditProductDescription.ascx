<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.EditProductDescription" %>
<p><asp:Localize ID="Localize1" runat="server" Text="Display name" /> <asp:TextBox ID="DisplayNameTextBox" runat="server" /></p>
<p><asp:Localize ID="Localize2" runat="server" Text="Short description" /> <asp:TextBox ID="ShortDescriptionTextBox" runat="server" TextMode="MultiLine" /></p>
<p><asp:Localize ID="Localize3" runat="server" Text="Long description" /></p>
<asp:PlaceHolder ID="LongDescriptionPlaceHolder" runat="server" />
<asp:Panel ID="PropertyPanel" runat="server" />
