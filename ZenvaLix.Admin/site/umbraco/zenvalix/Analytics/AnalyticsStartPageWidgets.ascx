<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Analytics.AnalyticsStartPageWidgets" %>
<div class="widgets" data-section="AnalyticsStartPage"></div>
