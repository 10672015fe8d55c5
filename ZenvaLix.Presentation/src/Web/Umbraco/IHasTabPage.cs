using umbraco.uicontrols;

namespace ZenvaLix.Presentation.Web.Umbraco
{
    public interface IHasTabPage
    {
        /// <summary>
        /// Called after the save and delete buttons have been added to the page.
        /// </summary>
        void InitializeTabPage(TabPage tabPage);

        /// <summary>
        /// Check if we should display the tab
        /// </summary>
        bool ShowTab { get; }
    }
}
