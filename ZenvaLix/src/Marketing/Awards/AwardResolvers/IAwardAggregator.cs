/*
 * Declares collecting the IAward list for a CampaignItem.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Marketing.Awards.AwardResolvers
{
    public interface IAwardAggregator
    {
        IList<IAward> GetAwards(CampaignItem campaignItem);
    }
}
