<%@ Control Language="C#" Inherits="ZenvaLix.Web.Shell.Sitefinity.CatalogManagerWrapper" %>
<iframe class="shell" src="/umbraco/zenvalix/Shell/Sitefinity/CatalogManager.aspx"></iframe>
