// Stand-in for Castle Windsor's PerWebRequestLifestyleModule and WebRequestScopeAccessor, which the
// served Castle.Windsor 6 no longer holds: one lifetime scope per web request, kept in the request's
// items and disposed when the request ends.
using System;
using System.Web;
using Castle.MicroKernel.Context;
using Castle.MicroKernel.Lifestyle.Scoped;

namespace Castle.MicroKernel.Lifestyle
{
    public class PerWebRequestLifestyleModule : IHttpModule
    {
        private const string Key = "castle.per-web-request-lifestyle-cache";

        // Read by name through reflection by the program's hybrid scope accessors.
        private static bool initialized;

        public void Init(HttpApplication context)
        {
            initialized = true;
            context.EndRequest += (sender, e) => YieldScope(((HttpApplication)sender).Context);
        }

        public void Dispose()
        {
        }

        internal static ILifetimeScope GetScope(HttpContext context)
        {
            if (!initialized || context == null)
                throw new InvalidOperationException("Looks like you forgot to register the http module " + typeof(PerWebRequestLifestyleModule).FullName);
            var scope = context.Items[Key] as ILifetimeScope;
            if (scope == null)
                context.Items[Key] = scope = new DefaultLifetimeScope();
            return scope;
        }

        internal static void YieldScope(HttpContext context)
        {
            var scope = context == null ? null : context.Items[Key] as ILifetimeScope;
            if (scope == null)
                return;
            context.Items.Remove(Key);
            scope.Dispose();
        }
    }

    public class WebRequestScopeAccessor : IScopeAccessor
    {
        public ILifetimeScope GetScope(CreationContext context)
        {
            return PerWebRequestLifestyleModule.GetScope(HttpContext.Current);
        }

        public void Dispose()
        {
            PerWebRequestLifestyleModule.YieldScope(HttpContext.Current);
        }
    }
}
