using ZenvaLix.Marketing.CampaignItems;

namespace PelbeRen.UI.Umbraco.ZenvaLix.Marketing.CampaignItems
{
    public partial class PercentageOffEditor
    {
    }
}
