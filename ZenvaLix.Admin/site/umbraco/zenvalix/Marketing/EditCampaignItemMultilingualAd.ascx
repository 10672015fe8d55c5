<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.UserControls.EditCampaignItemMultilingualAd" %>
<asp:Panel ID="PropertyPanel" runat="server" CssClass="propertyPane" />
