using umbraco.interfaces;

namespace ZenvaLix.Umbraco.Menu.Actions
{
    /// <summary>
    /// Opens the console's /marketing/SortCampaigns.aspx page for the node whose context menu was used.
    /// </summary>
    public class CampaignSortAction : AbstractAction, IAction
    {
        public static readonly CampaignSortAction Instance = new CampaignSortAction();

        public string Alias
        {
            get { return "Sort Campaigns"; }
        }

        public string JsFunctionName
        {
            get { return "sortCampaigns()"; }
        }

        public string JsSource
        {
            get { return OpenModalWindowFunction(JsFunctionName, "/marketing/SortCampaigns.aspx"); }
        }
    }
}
