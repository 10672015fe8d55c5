// Stand-in for Umbraco 7's application and module (Umbraco.Web.UmbracoApplication, Umbraco.Web.UmbracoModule; a CMS host,
// not rebuilt). A host's site starts through its application (Global.asax); this site keeps its own Global.asax, so the
// module, registered in web.config, starts the host (UmbracoApplicationBase.StartApplication, once per application) when
// ASP.NET sets up the site's first application. On each request under the back office's path (umbraco) it makes the
// back-office user of the back-office cookie, when its forms ticket is valid, the request's user.
using System;
using System.Security.Claims;
using System.Web;
using System.Web.Security;
using Umbraco.Core;
using Umbraco.Core.Configuration;
using Umbraco.Core.Security;

namespace Umbraco.Web
{
    public class UmbracoApplication : UmbracoApplicationBase
    {
    }

    public class UmbracoModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            new UmbracoApplication().StartApplication();
            application.AuthenticateRequest += (sender, e) => Authenticate(((HttpApplication)sender).Context);
        }

        private static void Authenticate(HttpContext context)
        {
            var backOffice = umbraco.GlobalSettings.Path.TrimEnd('/') + "/";
            if (!context.Request.Path.StartsWith(backOffice, StringComparison.OrdinalIgnoreCase))
            {
                return;
            }

            var cookie = context.Request.Cookies[UmbracoConfig.For.UmbracoSettings().Security.AuthCookieName];
            if (cookie == null || string.IsNullOrEmpty(cookie.Value))
            {
                return;
            }

            FormsAuthenticationTicket ticket;
            try
            {
                ticket = FormsAuthentication.Decrypt(cookie.Value);
            }
            catch (Exception e) when (e is ArgumentException || e is HttpException || e is System.Security.Cryptography.CryptographicException)
            {
                return;
            }
            if (ticket != null && !ticket.Expired)
            {
                context.User = new ClaimsPrincipal(new UmbracoBackOfficeIdentity(ticket));
            }
        }

        public void Dispose()
        {
        }
    }
}
