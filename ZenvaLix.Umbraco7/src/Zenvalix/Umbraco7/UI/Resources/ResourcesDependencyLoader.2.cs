/*
 * Registers the named base paths that ClientDependency attributes refer to, pointing
 * "UmbracoClient", "UmbracoRoot" and "ZenvaLix" at Umbraco's client folder, the Umbraco backend
 * path and the resolved ZenvaLix console root.
 */
using ClientDependency.Core.Controls;
using ZenvaLix.Presentation.Web;

namespace ZenvaLix.Umbraco7.UI.Resources
{
    public class ResourcesDependencyLoader : ClientDependencyLoader
    {
        public ResourcesDependencyLoader(IUrlResolver urlResolver) : base()
        {
            AddPath("UmbracoClient", "~/umbraco_client");
            AddPath("UmbracoRoot", umbraco.GlobalSettings.Path);
            // ResolveUrl("") gives the bare console root, such as "/umbraco/zenvalix".
            AddPath("ZenvaLix", urlResolver.ResolveUrl(""));
        }
        
    }
}
