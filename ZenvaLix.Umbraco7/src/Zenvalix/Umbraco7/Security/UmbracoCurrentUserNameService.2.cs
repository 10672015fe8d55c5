/*
 * Resolves the current user's name, preferring the back-office identity decrypted from the
 * request's auth cookie and otherwise the process's Windows identity or the environment user name.
 * The lookup returns null outside a web context, without the cookie, or when decryption throws,
 * and any null leads to the fallback.
 */
using System;
using System.Security.Cryptography;
using System.Security.Principal;
using System.Web;
using System.Web.Security;
using Umbraco.Core.Configuration;
using Umbraco.Core.Security;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Environment;
using ZenvaLix.Security;

namespace ZenvaLix.Umbraco7.Security
{
    public class UmbracoCurrentUserNameService : ICurrentUserNameService
    {
        [Mandatory]
        public IWebRuntimeInspector RuntimeInspector { get; set; }

        public string CurrentUserName
        {
            get
            {
                var umbracoCurrentUser = GetCurrentUmbracoBackOfficeIdentity();

                // Checking the web context here as well means an override that returns an identity
                // is still ignored outside a web request.
                if (umbracoCurrentUser == null || !RuntimeInspector.IsWebContext())
                {
                    var currentUser = WindowsIdentity.GetCurrent();

                    return currentUser != null
                        ? currentUser.Name
                        : System.Environment.UserName;
                }

                return umbracoCurrentUser.Name;
            }
        }

        protected virtual UmbracoBackOfficeIdentity GetCurrentUmbracoBackOfficeIdentity()
        {
            if (!RuntimeInspector.IsWebContext())
                return null;

            // The cookie name comes from Umbraco's security settings.
            var cookie = HttpContext.Current.Request.Cookies[UmbracoConfig.For.UmbracoSettings().Security.AuthCookieName];
            if (cookie == null)
                return null;

            try
            {
                return new UmbracoBackOfficeIdentity(FormsAuthentication.Decrypt(cookie.Value));
            }
            catch (CryptographicException)
            {
                // Prevent custom cookies from failing on the cryptographic exception or argument out of range exception
                // There is a live bug with this: http://issues.umbraco.org/issue/U4-4144
                return null;
            }
            catch (ArgumentException)
            {
                // A malformed cookie value may raise argument errors instead, and these also mean
                // no identity.
                return null;
            }
        }
    }
}
