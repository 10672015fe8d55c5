<%@ Control Language="C#" Inherits="ZenvaLix.Web.Shell.Sitefinity.PromotionManagerWrapper" %>
<iframe class="shell" src="/umbraco/zenvalix/Shell/Sitefinity/PromotionManager.aspx"></iframe>
