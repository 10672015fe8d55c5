<%@ Control Language="C#" Inherits="ZenvaLix.Web.Shell.Sitefinity.DashboardWrapper" %>
<iframe class="shell" src="/umbraco/zenvalix/LandingPages/StartPage.aspx"></iframe>
