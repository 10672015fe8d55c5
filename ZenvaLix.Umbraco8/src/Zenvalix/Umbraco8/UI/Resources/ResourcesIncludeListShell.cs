/*
 * Attribute-driven include list for the shell pages. Five style sheets share Priority 10, so
 * priority does not fix their order among themselves. helveticons follows at 13, and shell.css at
 * 200 is emitted after all of them. The umbraco.css entry begins with "/", unlike the
 * shop-relative paths.
 */
using System.Web.UI;
using ClientDependency.Core;
using ZenvaLix.Presentation.UI.Resources;

namespace ZenvaLix.Umbraco8.UI.Resources
{
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco8/zenvalix.css", "ZenvaLix", Priority = 10)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco8/bootstrap.min.css", "ZenvaLix", Priority = 10)]
    [ClientDependency(ClientDependencyType.Css, "css/fonts/css/font-awesome.min.css", "ZenvaLix", Priority = 10)]
    [ClientDependency(ClientDependencyType.Css, "/umbraco/assets/css/umbraco.css", "ZenvaLix", Priority = 10)]
    [ClientDependency(ClientDependencyType.Css, "css/fonts/css/zenvaLix-icon-font.css", "ZenvaLix", Priority = 10)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco8/helveticons/helveticons.css", "ZenvaLix", Priority = 13)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco8/shell.css", "ZenvaLix", Priority = 200)]

    public class ResourcesIncludeListShell : Control, IResourcesIncludeList
    {
        public virtual Control GetControl()
        {
            return this;
        }
    }
}
