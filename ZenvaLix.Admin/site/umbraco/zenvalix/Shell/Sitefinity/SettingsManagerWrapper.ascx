<%@ Control Language="C#" Inherits="ZenvaLix.Web.Shell.Sitefinity.SettingsManagerWrapper" %>
<iframe class="shell" src="/umbraco/zenvalix/Shell/Sitefinity/SettingsManager.aspx"></iframe>
