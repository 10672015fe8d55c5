<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Settings.SettingsStartPageWidgets" %>
<div class="widgets" data-section="SettingsStartPage"></div>
