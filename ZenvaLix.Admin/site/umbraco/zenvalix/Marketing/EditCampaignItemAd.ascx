<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.UserControls.EditCampaignItemAd" %>
<asp:Panel ID="PropertyPanel" runat="server" CssClass="propertyPane" />
