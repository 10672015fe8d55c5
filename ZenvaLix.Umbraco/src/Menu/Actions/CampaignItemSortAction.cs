using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.Actions
{
    /// <summary>
    /// Opens the console's /marketing/SortCampaignItems.aspx page for the node whose context menu was used.
    /// </summary>
    public class CampaignItemSortAction : AbstractAction, IAction
    {
        public static readonly CampaignItemSortAction Instance = new CampaignItemSortAction();

        public string Alias
        {
            get { return "Sort Campaign Items"; }
        }

        public string JsFunctionName
        {
            get { return "sortCampaignItems()"; }
        }

        public string JsSource
        {
            get { return OpenModalWindowFunction(JsFunctionName, "/marketing/SortCampaignItems.aspx"); }
        }
    }
}
