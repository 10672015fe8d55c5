// Stand-in for Umbraco 8's application (Umbraco.Web.UmbracoApplication, the site's Global.asax; a CMS host, not
// rebuilt): once per application, its start makes each composer of the site's assemblies that use the host, lets it
// compose, then makes and initializes each component once. Its module (UmbracoModule, in web.config) starts it.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Umbraco.Core.Composing;

namespace Umbraco.Web
{
    public class UmbracoApplication : HttpApplication
    {
        private static readonly object Lock = new object();
        private static IList<IComponent> _components;

        /// <summary>The host's start; it runs once, on the first call.</summary>
        public void StartApplication()
        {
            lock (Lock)
            {
                if (_components != null)
                {
                    return;
                }
                var composition = new Composition();
                foreach (var type in ComposerTypes())
                {
                    ((IComposer)Activator.CreateInstance(type)).Compose(composition);
                }
                _components = composition.Components().CreateComponents();
                foreach (var component in _components)
                {
                    component.Initialize();
                }
            }
        }

        /// <summary>The composers of the site's bin folder, from the assemblies that use the host.</summary>
        private static IEnumerable<Type> ComposerTypes()
        {
            return SiteAssemblies.Types(x => x.Name == "Umbraco.Core").Where(x => x.IsClass && !x.IsAbstract && typeof(IComposer).IsAssignableFrom(x));
        }
    }
}

namespace Umbraco.Web
{
    /// <summary>
    /// Starts the host when ASP.NET sets up the site's first application, for a site whose Global.asax can't name the
    /// host's application (the legacy assemblies that ZenvaLix's back office is built against hold a class of that name).
    /// </summary>
    public class UmbracoModule : IHttpModule
    {
        public void Init(HttpApplication application)
        {
            new UmbracoApplication().StartApplication();
        }

        public void Dispose()
        {
        }
    }
}
