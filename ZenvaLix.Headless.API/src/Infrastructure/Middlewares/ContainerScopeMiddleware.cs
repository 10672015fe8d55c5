/*
 * Gives each web request its own Castle container scope. On BeginRequest it opens a scope on the
 * parent of Startup.Container and stores it in the request's Items under "scope". On EndRequest it
 * disposes whatever is stored under that key.
 */
using System.Web;
using ZenvaLix.Headless.API.Infrastructure.Extensions;

namespace ZenvaLix.Headless.API.Infrastructure.Middlewares
{
    using Castle.MicroKernel.Lifestyle;
    using System;

    internal class ContainerScopeMiddleware : IHttpModule
    {
        public void Dispose()
        {
            // do nothing
        }

        public void Init(HttpApplication context)
        {
            context.BeginRequest += new EventHandler(this.ContextOnBeginRequest);
            context.EndRequest += new EventHandler(this.ContextOnEndRequest);
        }

        private void ContextOnBeginRequest(object sender, EventArgs e)
        {
            // Runs for every request, before the sender check, so it happens even when no scope is
            // opened.
            HttpContext.Current.EnableRewindIfConfigured();

            // Items.Add throws on a duplicate key, so a scope already stored under "scope" is kept
            // and no second one is added.
            if (sender is not HttpApplication application
                || application.Context.Items.Contains("scope"))
            {
                return;
            }

            // Null when the container or its parent is null; null is still stored, and EndRequest
            // then disposes nothing.
            var scope = Startup.Container?.Parent?.BeginScope();
            application.Context.Items.Add("scope", scope);
        }

        private void ContextOnEndRequest(object sender, EventArgs e)
        {
            if (sender is not HttpApplication a)
            {
                return;
            }

            (a.Context.Items["scope"] as IDisposable)?.Dispose();
        }
    }
}
