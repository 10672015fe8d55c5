/*
 * Supplies a user name for the current caller. Inside a web request with a readable back-office
 * auth cookie, it uses the Umbraco back-office identity. Otherwise it uses the Windows identity
 * name, and falls back to Environment.UserName when there is no Windows identity. RuntimeInspector
 * is a mandatory injected property and must be set before CurrentUserName is read.
 */
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Environment;
using Umbraco.Core.Configuration;
using Umbraco.Core.Security;

namespace ZenvaLix.Umbraco7.Security
{
   using System;
    using System.Security.Cryptography;
    using System.Security.Principal;
    using System.Web;
    using System.Web.Security;
    using ZenvaLix.Security;

    public class UmbracoCurrentUserNameService : ICurrentUserNameService {
        [Mandatory]
        public IWebRuntimeInspector RuntimeInspector { get; set; }

        /// <summary>
        /// This does not really get the CurrentUser, since this is the back-office
        /// we just return the currently logged in user - we dont concern about the
        /// zenvalix representation of a user
        /// </summary>
        public string CurrentUserName {
            get {
                var umbracoBackOfficeIdentity = GetCurrentUmbracoBackOfficeIdentity();
                // Outside a web context, or when no back-office identity can be decoded, the
                // process identity is used instead of the web user.
                if (umbracoBackOfficeIdentity == null || !RuntimeInspector.IsWebContext()) {
                    var windowsIdentity = WindowsIdentity.GetCurrent();
                    if (windowsIdentity != null) {
                        return windowsIdentity.Name;
                    }
                    return System.Environment.UserName;
                }
                return umbracoBackOfficeIdentity.Name;
            }
        }

        /// <summary>
        /// Returns null outside a web context and when the cookie is missing. It also returns null
        /// when decryption throws CryptographicException or ArgumentException, so an unreadable
        /// cookie leads to the fallback names instead of an exception.
        /// </summary>
        protected virtual UmbracoBackOfficeIdentity GetCurrentUmbracoBackOfficeIdentity() {
            if (!RuntimeInspector.IsWebContext()) {
                return null;
            }
            // The cookie name comes from Umbraco's security settings, not from a fixed value.
            var authCookie = HttpContext.Current.Request.Cookies[UmbracoConfig.For.UmbracoSettings().Security.AuthCookieName];
            if (authCookie == null) {
                return null;
            }
            try {
                UmbracoBackOfficeIdentity identity = new UmbracoBackOfficeIdentity(FormsAuthentication.Decrypt(authCookie.Value));
                return identity;
            } catch (CryptographicException) {
                return null;
            } catch (ArgumentException) {
                return null;
            }
        }
    }
}
