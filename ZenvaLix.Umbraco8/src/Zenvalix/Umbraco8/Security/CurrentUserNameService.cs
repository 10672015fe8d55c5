/*
 * Resolves the name of whoever is acting. Inside a web context it uses the Umbraco back-office
 * identity of the current HTTP request. Otherwise it uses the process's Windows identity, and
 * falls back to the environment user name when that identity is null.
 */
using System.Security.Principal;
using System.Web;
using Umbraco.Core.Composing;
using Umbraco.Core.Security;
using ZenvaLix.Infrastructure;
using ZenvaLix.Infrastructure.Components.Windsor;
using ZenvaLix.Infrastructure.Logging;
using ZenvaLix.Security;
using ZenvaLix.Infrastructure.Environment;

namespace ZenvaLix.Umbraco8.Security
{
    public class CurrentUserNameService : ICurrentUserNameService
    {
        [Mandatory]
        public IWebRuntimeInspector RuntimeInspector { get; set; }

        public string CurrentUserName
        {
            get
            {
                var umbracoUserIdentity = GetCurrentUmbracoBackOfficeIdentity();

                // Either condition sends the lookup to the process identity, so the back-office
                // name is used only when both an identity exists and the code runs in a web
                // context.
                if (umbracoUserIdentity == null || !RuntimeInspector.IsWebContext())
                {
                    var windowsIdentity = WindowsIdentity.GetCurrent();
                    if(windowsIdentity != null)
                        return windowsIdentity.Name;
                    return System.Environment.UserName;
                }

                return umbracoUserIdentity.Name;
            }
        }

        protected virtual UmbracoBackOfficeIdentity GetCurrentUmbracoBackOfficeIdentity()
        {
            // Virtual, so a subclass can supply the back-office identity another way, since this
            // version reads it from HttpContext.Current.
            return global::Umbraco.Web.Security.AuthenticationExtensions.GetCurrentIdentity(new HttpContextWrapper(HttpContext.Current), true);
        }
    }
}
