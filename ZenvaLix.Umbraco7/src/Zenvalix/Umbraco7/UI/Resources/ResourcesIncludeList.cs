namespace ZenvaLix.Umbraco7.UI.Resources
{
    using ClientDependency.Core;
    using System.Web.UI;
    using ClientDependency.Core.Controls;
    using ZenvaLix.Presentation.UI.Resources;
    using ZenvaLix.Presentation.UI;

    // The Priority values set the order scripts load in, lower first. jQuery and NamespaceManager
    // share 0, so they load ahead of jQuery UI, and the Umbraco helpers load before the client
    // manager. Files with no Priority fall back to the library's default order, so add one if a
    // script has to load before or after them. The stylesheets run from 1 to 18 so later files can
    // override rules in earlier ones; the Umbraco7 Widget sheet is last so it can override the
    // common Widget sheet. The "UmbracoClient" and "Zenvalix" path names must match the ones
    // registered in ResourcesDependencyLoader.
    [ClientDependencyAttribute(ClientDependencyType.Javascript, "ui/jquery.js", "UmbracoClient", Priority = 0)]
    [ClientDependencyAttribute(ClientDependencyType.Javascript, "ui/jqueryui.js", "UmbracoClient", Priority = 1)]
    [ClientDependencyAttribute(ClientDependencyType.Javascript, "Application/NamespaceManager.js", "UmbracoClient", Priority = 0)]
    [ClientDependencyAttribute(ClientDependencyType.Javascript, "Application/UmbracoClientManager.js", "UmbracoClient", Priority = 4)]
    [ClientDependencyAttribute(ClientDependencyType.Javascript, "Application/UmbracoApplicationActions.js", "UmbracoClient", Priority = 2)]
    [ClientDependencyAttribute(ClientDependencyType.Javascript, "Application/UmbracoUtils.js", "UmbracoClient", Priority = 2)]
    [ClientDependencyAttribute(ClientDependencyType.Javascript, "modal/modal.js", "UmbracoClient", Priority = 10)]
    [ClientDependencyAttribute(ClientDependencyType.Javascript, "scripts/visjs/vis.min.js", "Zenvalix")]
    [ClientDependencyAttribute(ClientDependencyType.Javascript, "scripts/Zenvalix6.js", "Zenvalix")]
    [ClientDependencyAttribute(ClientDependencyType.Javascript, "scripts/Shell/ZenvalixUmbraco.js", "Zenvalix")]

    [ClientDependencyAttribute(ClientDependencyType.Css, "scripts/datatable/css/Umbraco7/jquery.dataTables.css", "Zenvalix", Priority = 1)]
    [ClientDependencyAttribute(ClientDependencyType.Css, "css/Umbraco7/jquery-ui-1.8.16.custom.css", "Zenvalix", Priority = 2)]
    [ClientDependencyAttribute(ClientDependencyType.Css, "scripts/visjs/vis.min.css", "Zenvalix", Priority = 3)]
    [ClientDependencyAttribute(ClientDependencyType.Css, "scripts/Gridster/gridster.min.css", "Zenvalix", Priority = 4)]
    [ClientDependencyAttribute(ClientDependencyType.Css, "css/Umbraco7/Common.css", "Zenvalix", Priority = 5)]
    [ClientDependencyAttribute(ClientDependencyType.Css, "css/Umbraco7/Lists.css", "Zenvalix", Priority = 6)]
    [ClientDependencyAttribute(ClientDependencyType.Css, "css/Umbraco7/Modal.css", "Zenvalix", Priority = 7)]
    [ClientDependencyAttribute(ClientDependencyType.Css, "css/Umbraco7/bootstrap-multiselect.css", "Zenvalix", Priority = 8)]
    [ClientDependencyAttribute(ClientDependencyType.Css, "css/Umbraco7/ScrollingMenu.css", "Zenvalix", Priority = 9)]
    [ClientDependencyAttribute(ClientDependencyType.Css, "css/Umbraco7/PropertyPane.css", "Zenvalix", Priority = 10)]
    [ClientDependencyAttribute(ClientDependencyType.Css, "css/Umbraco7/TabView.css", "Zenvalix", Priority = 11)]
    [ClientDependencyAttribute(ClientDependencyType.Css, "css/Umbraco7/UI.css", "Zenvalix", Priority = 12)]
    [ClientDependencyAttribute(ClientDependencyType.Css, "css/Umbraco7/helveticons/helveticons.css", "Zenvalix", Priority = 13)]
    [ClientDependencyAttribute(ClientDependencyType.Css, "css/fonts/css/font-awesome.min.css", "Zenvalix", Priority = 14)]
    [ClientDependencyAttribute(ClientDependencyType.Css, "css/fonts/css/font-awesome.animation.min.css", "Zenvalix", Priority = 15)]
    [ClientDependencyAttribute(ClientDependencyType.Css, "css/fonts/css/Zenvalix-icon-font.css", "Zenvalix", Priority = 16)]
    [ClientDependencyAttribute(ClientDependencyType.Css, "css/Common/Widget.css", "Zenvalix", Priority = 17)]
    [ClientDependencyAttribute(ClientDependencyType.Css, "css/Umbraco7/Widget.css", "Zenvalix", Priority = 18)]
    public class ResourcesIncludeList : Control, IResourcesIncludeList
    {
        /// <summary>
        /// Gives back the control itself so its attributes can register their files when it is
        /// added to a page.
        /// </summary>
        public System.Web.UI.Control GetControl()
        {
            return this;
        }
    }
}
