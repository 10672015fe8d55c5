/*
 * Until an application-wide flag is set, every request is redirected to the metadata URL. The
 * first request whose path starts with that URL sets the flag, and from then on the module lets
 * all requests through.
 */
using System;
using System.Web;

namespace ZenvaLix.Web.UI.App_Start
{
    public class InstallerRedirectModule : IHttpModule
    {
        const string Isinit = "isInit";

        public void Init(HttpApplication context)
        {
            context.BeginRequest += OnBeginRequest;
        }

        void OnBeginRequest(object sender, EventArgs eventArgs)
        {
            var context = HttpContext.Current;
            if (context.Application.Get(Isinit) != null)
                return;
            
            var url = context.Request.Url.PathAndQuery;
            if (url.StartsWith("/zenvalixapi/metadata"))
            {
                context.Application.Lock();
                // Lock and UnLock keep this write from overlapping other application-state writes.
                context.Application.Set(Isinit, true);
                context.Application.UnLock();
            }
            else
            {
                context.Response.Redirect("/zenvalixapi/metadata");
            }
        }

        public void Dispose()
        {
        }
    }
}
