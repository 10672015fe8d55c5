/*
 * Builds a tab view control for an IView, with overloads that also take save and delete
 * image-click handlers.
 */
using ZenvaLix.Presentation.Views;

namespace ZenvaLix.Presentation.Web.Pages
{
    public interface ITabViewBuilder
    {
        System.Web.UI.Control BuildTabView(IView view);
        System.Web.UI.Control BuildTabView(IView view, System.Web.UI.ImageClickEventHandler saveMethod);
        /// <summary>
        /// Only this overload accepts a delete handler, and it needs a save handler as well.
        /// </summary>
        System.Web.UI.Control BuildTabView(IView view, System.Web.UI.ImageClickEventHandler saveMethod, System.Web.UI.ImageClickEventHandler deleteMethod);
    }
}
