using ClientDependency.Core.Controls;
using ZenvaLix.Presentation.Web;

namespace ZenvaLix.Umbraco8.UI.Resources
{
    public class ResourcesDependencyLoader : ClientDependencyLoader
    {
        /// <summary>
        /// Both "ZenvaLix" and "shell" path names point at the shop's root folder.
        /// </summary>
        public ResourcesDependencyLoader(IUrlResolver urlResolver)
        {
            AddPath("ZenvaLix", urlResolver.ResolveUrl(""));
            AddPath("shell", urlResolver.ResolveUrl(""));
        }
    }
}
