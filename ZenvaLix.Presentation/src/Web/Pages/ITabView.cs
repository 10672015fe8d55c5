/*
 * Contract for an object that builds its tab view and returns it as a Web Forms control.
 */
namespace ZenvaLix.Presentation.Web.Pages
{
    public interface ITabView
    {
        System.Web.UI.Control InitializeTabView();
    }
}
