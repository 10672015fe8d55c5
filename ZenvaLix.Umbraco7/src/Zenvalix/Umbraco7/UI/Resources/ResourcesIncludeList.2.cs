/*
 * Declares, as ClientDependency attributes on a web control, the scripts and stylesheets the
 * ZenvaLix console uses inside the Umbraco 7 backend. Each entry names a file relative to a path
 * alias registered by the dependency loader: "UmbracoClient" for Umbraco's own jQuery, application
 * and modal scripts, and "ZenvaLix" for the console's scripts and styles. GetControl hands back
 * the control itself, so the declared includes travel with it onto whatever page places it.
 */
using System.Web.UI;
using ClientDependency.Core;
using ZenvaLix.Presentation.UI.Resources;

namespace ZenvaLix.Umbraco7.UI.Resources
{
    // ClientDependency renders lower Priority values first, so jQuery and NamespaceManager at 0
    // come before jQuery UI at 1, the application scripts at 2 and 4 and the modal script at 10.
    // The stylesheets run from 1 to 18, so later sheets such as the two Widget.css files can
    // override earlier rules. The three ZenvaLix scripts set no Priority, so a new file that
    // depends on another must be given a higher number than it.
    [ClientDependency(ClientDependencyType.Javascript, "ui/jquery.js", "UmbracoClient", Priority = 0)]
    [ClientDependency(ClientDependencyType.Javascript, "ui/jqueryui.js", "UmbracoClient", Priority = 1)]
    [ClientDependency(ClientDependencyType.Javascript, "Application/NamespaceManager.js", "UmbracoClient", Priority = 0)]
    [ClientDependency(ClientDependencyType.Javascript, "Application/UmbracoClientManager.js", "UmbracoClient", Priority = 4)]
    [ClientDependency(ClientDependencyType.Javascript, "Application/UmbracoApplicationActions.js", "UmbracoClient", Priority = 2)]
    [ClientDependency(ClientDependencyType.Javascript, "Application/UmbracoUtils.js", "UmbracoClient", Priority = 2)]
    [ClientDependency(ClientDependencyType.Javascript, "modal/modal.js", "UmbracoClient", Priority = 10)]


    [ClientDependency(ClientDependencyType.Javascript, "scripts/visjs/vis.min.js", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Javascript, "scripts/ZenvaLix6.js", "ZenvaLix")]
    [ClientDependency(ClientDependencyType.Javascript, "scripts/Shell/ZenvalixUmbraco.js", "ZenvaLix")]
    
    [ClientDependency(ClientDependencyType.Css, "scripts/datatable/css/Umbraco7/jquery.dataTables.css", "ZenvaLix", Priority = 1)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco7/jquery-ui-1.8.16.custom.css", "ZenvaLix", Priority = 2)]
    [ClientDependency(ClientDependencyType.Css, "scripts/visjs/vis.min.css", "ZenvaLix", Priority = 3)]
    [ClientDependency(ClientDependencyType.Css, "scripts/Gridster/gridster.min.css", "ZenvaLix", Priority = 4)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco7/Common.css", "ZenvaLix", Priority = 5)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco7/Lists.css", "ZenvaLix", Priority = 6)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco7/Modal.css", "ZenvaLix", Priority = 7)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco7/bootstrap-multiselect.css", "ZenvaLix", Priority = 8)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco7/ScrollingMenu.css", "ZenvaLix", Priority = 9)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco7/PropertyPane.css", "ZenvaLix", Priority = 10)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco7/TabView.css", "ZenvaLix", Priority = 11)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco7/UI.css", "ZenvaLix", Priority = 12)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco7/helveticons/helveticons.css", "ZenvaLix", Priority = 13)]
    [ClientDependency(ClientDependencyType.Css, "css/fonts/css/font-awesome.min.css", "ZenvaLix", Priority = 14)]
    [ClientDependency(ClientDependencyType.Css, "css/fonts/css/font-awesome.animation.min.css", "ZenvaLix", Priority = 15)]
    [ClientDependency(ClientDependencyType.Css, "css/fonts/css/zenvaLix-icon-font.css", "ZenvaLix", Priority = 16)]
    [ClientDependency(ClientDependencyType.Css, "css/Common/Widget.css", "ZenvaLix", Priority = 17)]
    [ClientDependency(ClientDependencyType.Css, "css/Umbraco7/Widget.css", "ZenvaLix", Priority = 18)]
    public class ResourcesIncludeList : Control, IResourcesIncludeList
    {
        // Returns this control so the attributes above come along with it.
        public Control GetControl()
        {
            return this;
        }
    }
}
