/*
 * Returns the id of the back-office user signed in on the current request, or null. It reads
 * Umbraco's auth cookie and decrypts it as a forms authentication ticket.
 */
using System;
using System.Security.Claims;
using System.Web;
using System.Web.Security;
using Umbraco.Core.Configuration;
using Umbraco.Core.Security;
using ZenvaLix.Installer;

namespace ZenvaLix.Umbraco7.Installer
{
    public class UmbracoInstallerAuthenticationService : IInstallerAuthenticationService
    {
        public string LoggedInUserId()
        {
            var authCookie = HttpContext.Current.Request.Cookies[UmbracoConfig.For.UmbracoSettings().Security.AuthCookieName];
            if (authCookie == null)
            {
                return null;
            }

            // A missing cookie or an expired ticket gives null. Otherwise the user is loaded by
            // the identity's id, and that id is returned as text only if the identity is
            // authenticated.
            var authTicket = FormsAuthentication.Decrypt(authCookie.Value);
            if (authTicket.Expired)
            {
                return null;
            }
            var umbIdentity = new UmbracoBackOfficeIdentity(authTicket);
            var umbracoUser = new umbraco.BusinessLogic.User(Convert.ToInt32(umbIdentity.Id));


            return ((ClaimsIdentity)umbIdentity).IsAuthenticated ? umbracoUser.Id.ToString() : null;
        }
    }
}
