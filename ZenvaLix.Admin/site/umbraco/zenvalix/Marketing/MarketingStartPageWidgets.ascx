<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Marketing.MarketingStartPageWidgets" %>
<div class="widgets" data-section="MarketingStartPage"></div>
