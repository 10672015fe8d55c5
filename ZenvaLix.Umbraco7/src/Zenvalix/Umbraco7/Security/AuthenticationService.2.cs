/*
 * Adapts Umbraco's backend user session to the ZenvaLix authentication interface: a user counts as
 * signed in whenever the injected user service returns a current user.
 */
using System.Web;
using System.Web.Security;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Security;
using umbraco;

namespace ZenvaLix.Umbraco7.Security
{
    public class AuthenticationService : IAuthenticationService
    {
        private readonly IUserService _userService;

        public AuthenticationService(IUserService userService)
        {
            _userService = userService;
        }

        public bool IsAuthenticated()
        {
            return _userService.GetCurrentUser() != null;
        }

        public void PromptForLogin()
        {
            HttpContext context = HttpContext.Current;
            // Sends the browser to the backend logout page, passing the current raw URL, encoded,
            // in the redir query parameter; this one-argument Redirect ends the response.
            context.Response.Redirect(GlobalSettings.Path + "/logout.aspx?redir=" + context.Server.UrlEncode(context.Request.RawUrl));
        }
    }
}
