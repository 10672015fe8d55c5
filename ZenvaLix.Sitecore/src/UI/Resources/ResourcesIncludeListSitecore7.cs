using ClientDependency.Core;
using System.Web.UI;
using ZenvaLix.Presentation.UI.Resources;

namespace ZenvaLix.Sitecore.UI.Resources
{
    /// <summary>
    /// Output order comes from Priority, not from the order of these attributes: lower values
    /// render first, so jquery.js (0) loads before jqueryui.js (1). Entries without a Priority take
    /// the library default and render after the numbered ones. "ZenvaLix" is the path alias that
    /// each relative path resolves against.
    /// </summary>
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore/bootstrap-modal.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Javascript, "scripts/Shell/ui/jqueryui.js", "ZenvaLix", Priority = 1)]
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore/PropertyPane.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Javascript, "scripts/Shell/ui/jquery.js", "ZenvaLix", Priority = 0)]
    [ClientDependency(ClientDependencyType.Css, "scripts/datatable/css/jquery.dataTables.css", "ZenvaLix", Priority = 1)]
    [ClientDependency(ClientDependencyType.Css, "scripts/visjs/vis.min.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore/Common.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore/Lists.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Css, "css/sitecore/jquery-ui-1.8.16.custom.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore/ScrollingMenu.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore/bootstrap-multiselect.css", "ZenvaLix", Priority = 2)]
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore/UI.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore/TabView.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Javascript, "scripts/Shell/ZenvaLix.js", "ZenvaLix")]
    public class ResourcesIncludeListSitecore7 : Control, IResourcesIncludeList
    {
        /// <summary>
        /// The attributes are read only when this control is in the page's control tree, so callers
        /// must add the returned instance to the page.
        /// </summary>
        public Control GetControl()
        {
            return this;
        }
    }
}
