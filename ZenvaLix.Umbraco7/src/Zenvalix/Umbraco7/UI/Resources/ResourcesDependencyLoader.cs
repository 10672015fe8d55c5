namespace ZenvaLix.Umbraco7.UI.Resources{
    using System.Web;
    using ClientDependency.Core.Controls;
    using ZenvaLix.Presentation.Web;

    /// <summary>
    /// Registers the named path roots that the resource attributes use to resolve their file
    /// locations.
    /// </summary>
    public class ResourcesDependencyLoader : ClientDependencyLoader
    {
        public ResourcesDependencyLoader(IUrlResolver urlResolver)
        {
            base.AddPath("UmbracoClient", "~/umbraco_client");
            base.AddPath("UmbracoRoot", umbraco.GlobalSettings.Path);
            // An empty URL resolves to the app folder itself, which becomes the "Zenvalix" root.
            base.AddPath("Zenvalix", urlResolver.ResolveUrl(""));
        }
    }
}
