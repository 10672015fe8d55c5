/*
 * Lets a control set itself up on a supplied TabView.
 */
using umbraco.uicontrols;

namespace ZenvaLix.Presentation.Web.Umbraco
{
    public interface IHasTabView
    {
        void InitializeTabView(TabView tabView);
    }
}
