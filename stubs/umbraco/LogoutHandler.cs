// Stand-in for Umbraco 7's back-office sign-in as reached through umbraco/logout.aspx?redir=... (a CMS host, not
// rebuilt): a GET ends the back-office session (drops the back-office cookie) and shows a plain sign-in form; a POST of
// username and password checks them with the back-office users' membership provider and, when they match, puts a forms
// ticket for the user in the back-office cookie (UMB_UCONTEXT) and sends the user on to redir, a path on this site.
using System;
using System.Web;
using System.Web.Security;
using Umbraco.Core.Configuration;

namespace umbraco
{
    public class LogoutHandler : IHttpHandler
    {
        public bool IsReusable
        {
            get { return true; }
        }

        public void ProcessRequest(HttpContext context)
        {
            var settings = UmbracoConfig.For.UmbracoSettings();
            var request = context.Request;
            var response = context.Response;
            var message = string.Empty;

            if (request.HttpMethod == "POST")
            {
                // Reads the forms settings (Timeout): on Mono they are read only once something initializes them.
                FormsAuthentication.Initialize();
                var userName = request.Form["username"];
                if (Membership.Providers[settings.Providers.DefaultBackOfficeUserProvider].ValidateUser(userName, request.Form["password"]))
                {
                    var ticket = new FormsAuthenticationTicket(1, userName, DateTime.Now, DateTime.Now.Add(FormsAuthentication.Timeout), false, string.Empty, FormsAuthentication.FormsCookiePath);
                    response.Cookies.Add(new HttpCookie(settings.Security.AuthCookieName, FormsAuthentication.Encrypt(ticket)) { Path = FormsAuthentication.FormsCookiePath, HttpOnly = true, Secure = FormsAuthentication.RequireSSL });
                    response.Redirect(LocalUrl(request.QueryString["redir"]), false);
                    return;
                }
                message = "<p>The user name or password is not right.</p>";
            }
            else
            {
                response.Cookies.Add(new HttpCookie(settings.Security.AuthCookieName, string.Empty) { Path = FormsAuthentication.FormsCookiePath, Expires = DateTime.Now.AddYears(-1) });
            }

            // The form posts back to this address, so redir comes along.
            response.ContentType = "text/html";
            response.Write("<!DOCTYPE html><html><head><title>Sign in</title></head><body><form method=\"post\">" + message +
                "<p><label>User name <input name=\"username\" /></label></p>" +
                "<p><label>Password <input name=\"password\" type=\"password\" /></label></p>" +
                "<p><button type=\"submit\">Sign in</button></p></form></body></html>");
        }

        /// <summary>redir when it is a path on this site; otherwise the site's root.</summary>
        private static string LocalUrl(string redir)
        {
            var local = !string.IsNullOrEmpty(redir) && redir.StartsWith("/") && !redir.StartsWith("//") && !redir.StartsWith("/\\");
            return local ? redir : VirtualPathUtility.ToAbsolute("~/");
        }
    }
}
