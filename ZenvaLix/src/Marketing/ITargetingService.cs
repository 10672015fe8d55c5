/*
 * Declares campaign-item lookups for several inputs: none, a TargetingContext, or one product. A
 * variant for many products returns a list of lists. The interface also exposes the apply targets
 * and awards of a campaign item.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing.Awards;
using ZenvaLix.Marketing.Targets;

namespace ZenvaLix.Marketing
{
    /// <summary>
    ///   Get campaignitems for various situations
    /// </summary>
    public interface ITargetingService
    {
        IList<CampaignItem> GetTargetedCampaignItems();
        IList<CampaignItem> GetTargetedCampaignItems(TargetingContext context);
        IList<CampaignItem> GetTargetedCampaignItems(Product product);

        IList<IList<CampaignItem>> GetTargetedCampaignItemsForIndividualProducts(IEnumerable<Product> products);

        IList<ITarget> GetApplyTargets(CampaignItem campaignItem);

        IList<IAward> GetAwards(CampaignItem campaignItem);
    }
}
