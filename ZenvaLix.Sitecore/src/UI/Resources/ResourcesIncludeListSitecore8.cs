/*
 * Lists the Sitecore 8 interface's scripts and stylesheets as ClientDependency attributes on a
 * control that returns itself from GetControl, so the control that carries the declarations is the
 * one handed out. Stylesheets come from the Sitecore8 folders, while the scripts, the datatable
 * styles and the vis styles use the same paths as the Sitecore 7 list.
 */
using ClientDependency.Core;
using System.Web.UI;
using ZenvaLix.Presentation.UI.Resources;

namespace ZenvaLix.Sitecore.UI.Resources
{
    // Priority 5 puts the service scripts after jquery.js (0) and jqueryui.js (1), and ahead of
    // ZenvaLix.js, which sets no Priority.
    [ClientDependency(ClientDependencyType.Javascript, "scripts/App/Services/content-picker.service.js", "ZenvaLix", Priority = 5)]
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore8/PropertyPane.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Javascript, "scripts/Shell/ui/jqueryui.js", "ZenvaLix", Priority = 1)]
    [ClientDependency(ClientDependencyType.Javascript, "scripts/App/Services/content-picker.service.js", "ZenvaLix", Priority = 5)]
    [ClientDependency(ClientDependencyType.Css, "css/sitecore8/jquery-ui-1.8.16.custom.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Css, "scripts/datatable/css/jquery.dataTables.css", "ZenvaLix", Priority = 1)]
    [ClientDependency(ClientDependencyType.Css, "scripts/visjs/vis.min.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore8/Common.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore8/Lists.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Javascript, "scripts/App/Services/TreeNodeIconService.service.js", "ZenvaLix", Priority = 5)]
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore8/bootstrap-modal.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore8/ScrollingMenu.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore8/bootstrap-multiselect.css", "ZenvaLix", Priority = 2)]
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore8/UI.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Css, "css/Sitecore8/TabView.css", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Javascript, "scripts/Shell/ZenvaLix.js", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Javascript, "scripts/Shell/ui/jquery.js", "ZenvaLix", Priority = 0)]
    public class ResourcesIncludeListSitecore8 : Control, IResourcesIncludeList
    {
        // Virtual, so a derived list can return a different control; the base returns itself.
        public virtual Control GetControl()
        {
            return this;
        }
    }
}
