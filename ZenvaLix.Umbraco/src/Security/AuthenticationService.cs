/*
 * Answers back-office authentication by probing Umbraco's page context, and sends unauthenticated
 * requests to the Umbraco logout page.
 */
using ZenvaLix.Security;
using umbraco;
using umbraco.BasePages;
using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Factories;
using umbraco.cms.businesslogic.member;
using umbraco.BusinessLogic;
using System.Web.Security;
using System.Web;
using ZenvaLix.Runtime;

namespace ZenvaLix.Umbraco.Security
{
    public class AuthenticationService : IAuthenticationService
    {
        public bool IsAuthenticated()
        {
            // Any exception from ensureContext counts as not logged in.
            try
            {
                new BasePage().ensureContext();
                return true;
            }
            catch
            {
                return false;
            }
        }

        public void PromptForLogin()
        {
            HttpContext currentContext = HttpContext.Current;
            // The current raw URL is URL-encoded into the redir query value.
            currentContext.Response.Redirect(GlobalSettings.Path + "/logout.aspx?redir=" + currentContext.Server.UrlEncode(currentContext.Request.RawUrl));
        }
    }
}
