/*
 * Declares the two shell stylesheets, neither with a Priority, as attributes on a control whose
 * GetControl returns itself.
 */
using ClientDependency.Core;
using System.Web.UI;
using ZenvaLix.Presentation.UI.Resources;

namespace ZenvaLix.Sitecore.UI.Resources
{
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore/bootstrap.min.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore/zenvalix-sitecore.css", "ZenvaLix")]
    public class ResourcesIncludeListSitecore7Shell : Control, IResourcesIncludeList
    {
        public Control GetControl()
        {
            return this;
        }
    }
}
