// Stand-in for Umbraco 7's application start (Umbraco.Core.UmbracoApplicationBase and IApplicationEventHandler; a CMS
// host, not rebuilt): once per application, the host makes one of each class in the site's assemblies that implements
// one of its startup contracts (IApplicationEventHandler, the legacy umbraco.interfaces.IApplicationStartupHandler) and
// tells each event handler that the application is initialized, starting and started, in that order.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using umbraco.interfaces;

namespace Umbraco.Core
{
    public interface IApplicationEventHandler
    {
        void OnApplicationInitialized(UmbracoApplicationBase umbracoApplication, ApplicationContext applicationContext);

        void OnApplicationStarting(UmbracoApplicationBase umbracoApplication, ApplicationContext applicationContext);

        void OnApplicationStarted(UmbracoApplicationBase umbracoApplication, ApplicationContext applicationContext);
    }

    public abstract class UmbracoApplicationBase : HttpApplication
    {
        private static readonly object Lock = new object();
        private static bool _started;

        /// <summary>The host's start; it runs once, on the first call.</summary>
        public void StartApplication()
        {
            lock (Lock)
            {
                if (_started)
                {
                    return;
                }
                _started = true;
            }

            var handlers = StartupTypes().Select(Activator.CreateInstance).ToList();
            var eventHandlers = handlers.OfType<IApplicationEventHandler>().ToList();
            eventHandlers.ForEach(x => x.OnApplicationInitialized(this, ApplicationContext.Current));
            eventHandlers.ForEach(x => x.OnApplicationStarting(this, ApplicationContext.Current));
            eventHandlers.ForEach(x => x.OnApplicationStarted(this, ApplicationContext.Current));
        }

        /// <summary>The classes of the site's bin folder that implement a startup contract, from the assemblies that use the host.</summary>
        private static IEnumerable<Type> StartupTypes()
        {
            return SiteAssemblies.Types(x => x.Name == "Umbraco.Core" || x.Name == "interfaces")
                .Where(x => x.IsClass && !x.IsAbstract && (typeof(IApplicationEventHandler).IsAssignableFrom(x) || typeof(IApplicationStartupHandler).IsAssignableFrom(x)));
        }
    }
}
