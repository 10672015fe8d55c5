/*
 * Answers authentication questions for the backend through the injected user service, and sends
 * visitors who are not signed in to the Umbraco logout page.
 */
using System.Web;
using ZenvaLix.Security;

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
            var context = HttpContext.Current;

            // The current raw URL is URL-encoded into redir so the page can send the user back
            // there. The one-argument Redirect ends the response.
            context.Response.Redirect(umbraco.GlobalSettings.Path + "/logout.aspx?redir=" + context.Server.UrlEncode(context.Request.RawUrl));
        }
    }
}
