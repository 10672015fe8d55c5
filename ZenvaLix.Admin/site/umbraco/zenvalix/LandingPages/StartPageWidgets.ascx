<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.LandingPages.StartPageWidgets" %>
<div class="widgets" data-section="StartPage"></div>
