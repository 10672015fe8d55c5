<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.EditCategoryDescription" %>
<p><asp:Localize ID="Localize1" runat="server" Text="Display name" /> <asp:TextBox ID="DisplayNameTextBox" runat="server" /></p>
<p><asp:Localize ID="Localize2" runat="server" Text="Description" /></p>
<asp:PlaceHolder ID="LongDescriptionPlaceHolder" runat="server" />
<asp:Panel ID="PropertyPanel" runat="server" />
