/*
 * Declares a resolver that returns an IAward collection for one CampaignItem.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Marketing.Awards.AwardResolvers
{
    public interface IAwardResolver
    {
        ICollection<IAward> GetAwards(CampaignItem campaignItem);
    }
}
