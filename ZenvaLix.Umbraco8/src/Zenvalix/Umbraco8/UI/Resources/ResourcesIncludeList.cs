/*
 * Declares, through ClientDependency attributes on a Web Forms control, the scripts and style
 * sheets the shop editor pages need. Placing the control in a page lets the ClientDependency
 * framework gather the files and emit them in priority order. The "ZenvaLix" path name is mapped
 * to the shop root by ResourcesDependencyLoader. Lower Priority values are emitted earlier, so
 * jquery.js and Toggle.js (0) come before jqueryui.js (1), while the two scripts without a
 * Priority take the framework default. Style sheets climb from 1 to 18, so the Umbraco8 Widget.css
 * comes last and its rules win over earlier ones.
 */
using System.Web.UI;
using ClientDependency.Core;
using ZenvaLix.Presentation.UI.Resources;

namespace ZenvaLix.Umbraco8.UI.Resources
{
    // Scripts and styles for the shop editor pages, resolved against the "ZenvaLix" path name.
    [ClientDependency(ClientDependencyType.Javascript, "scripts/Shell/ui/jquery.js", "ZenvaLix", Priority = 0)]
    [ClientDependency(ClientDependencyType.Javascript, "scripts/Shell/ui/jqueryui.js", "ZenvaLix", Priority = 1)]
    [ClientDependency(ClientDependencyType.Javascript, "scripts/visjs/vis.min.js", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Javascript, "scripts/shell/ZenvalixUmbraco8.js", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Javascript, "scripts/Toggle.js", "ZenvaLix", Priority = 0)]

    [ClientDependency(ClientDependencyType.Css, "scripts/datatable/css/jquery.dataTables.css", "ZenvaLix", Priority = 1)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco8/jquery-ui-1.8.16.custom.css", "ZenvaLix", Priority = 2)]
    [ClientDependency(ClientDependencyType.Css, "scripts/visjs/vis.min.css", "ZenvaLix", Priority = 3)]
    [ClientDependency(ClientDependencyType.Css, "scripts/Gridster/gridster.min.css", "ZenvaLix", Priority = 4)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco8/Common.css", "ZenvaLix", Priority = 5)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco8/Lists.css", "ZenvaLix", Priority = 6)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco8/Modal.css", "ZenvaLix", Priority = 7)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco8/bootstrap-multiselect.css", "ZenvaLix", Priority = 8)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco8/ScrollingMenu.css", "ZenvaLix", Priority = 9)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco8/PropertyPane.css", "ZenvaLix", Priority = 10)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco8/TabView.css", "ZenvaLix", Priority = 11)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco8/UI.css", "ZenvaLix", Priority = 12)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco8/helveticons/helveticons.css", "ZenvaLix", Priority = 13)]
    [ClientDependency(ClientDependencyType.Css, "css/fonts/css/font-awesome.min.css", "ZenvaLix", Priority = 14)]
    [ClientDependency(ClientDependencyType.Css, "css/fonts/css/font-awesome.animation.min.css", "ZenvaLix", Priority = 15)]
    [ClientDependency(ClientDependencyType.Css, "css/fonts/css/zenvaLix-icon-font.css", "ZenvaLix", Priority = 16)]
    [ClientDependency(ClientDependencyType.Css, "css/Common/Widget.css", "ZenvaLix", Priority = 17)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco8/Widget.css", "ZenvaLix", Priority = 18)]

    public class ResourcesIncludeList : Control, IResourcesIncludeList
    {
        // Returns the control itself so code working with the include-list interface can add it to
        // a page's control tree, where the attributes take effect.
        public Control GetControl()
        {
            return this;
        }
    }
}
