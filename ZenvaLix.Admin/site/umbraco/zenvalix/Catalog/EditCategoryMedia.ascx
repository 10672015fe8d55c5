<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.EditCategoryMedia" %>
<p><asp:Localize ID="Localize1" runat="server" Text="Image" /></p>
<asp:PlaceHolder ID="ThumbnailPicker" runat="server" />
<asp:Panel ID="PropertyPanel" runat="server" />
