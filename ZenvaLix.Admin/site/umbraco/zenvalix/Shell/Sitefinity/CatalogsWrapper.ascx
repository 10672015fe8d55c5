<%@ Control Language="C#" Inherits="ZenvaLix.Web.Shell.Sitefinity.CatalogsWrapper" %>
<iframe class="shell" src="/umbraco/zenvalix/Catalog/StoresStartPage.aspx"></iframe>
