<%@ Control Language="C#" Inherits="ZenvaLix.Web.UI.ZenvaLix.Settings.Apps.InstallApp" %>
<div class="install-app" data-upload-url="/zenvalixapi/Apps/uploadapp" data-url="/zenvalixapi/Apps/installapp"></div>
