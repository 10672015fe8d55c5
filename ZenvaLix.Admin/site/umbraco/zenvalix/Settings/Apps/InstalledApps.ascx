<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Settings.Apps.InstalledApps" %>
<div class="installed-apps" data-url="/zenvalixapi/Apps/installedapps"></div>
