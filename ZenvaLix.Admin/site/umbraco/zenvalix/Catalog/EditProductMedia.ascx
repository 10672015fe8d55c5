<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.Catalog.EditProductMedia" %>
<p>Thumbnail</p><asp:PlaceHolder ID="ThumbnailPicker" runat="server" />
<p>Primary image</p><asp:PlaceHolder ID="PrimaryImagePicker" runat="server" />
<asp:Panel ID="PropertyPanel" runat="server" />
