<%@ Control Language="C#" Inherits="ZenvaLix.Web.Shell.Sitefinity.StoresWrapper" %>
<iframe class="shell" src="/umbraco/zenvalix/Catalog/StoresStartPage.aspx"></iframe>
