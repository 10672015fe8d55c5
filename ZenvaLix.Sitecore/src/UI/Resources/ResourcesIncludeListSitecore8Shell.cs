/*
 * Declares the two Sitecore 8 shell stylesheets, both without a Priority, on a control whose
 * overridable GetControl returns the control itself.
 */
using ClientDependency.Core;
using System.Web.UI;
using ZenvaLix.Presentation.UI.Resources;

namespace ZenvaLix.Sitecore.UI.Resources
{
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore8/zenvalix-sitecore8.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore8/bootstrap.min.css", "ZenvaLix")]
    public class ResourcesIncludeListSitecore8Shell : Control, IResourcesIncludeList
    {
        public virtual Control GetControl()
        {
            return this;
        }
    }
}
