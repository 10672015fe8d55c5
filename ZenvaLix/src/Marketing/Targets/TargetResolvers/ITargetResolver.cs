/*
 * Declares a resolver that returns the collection of targets for one campaign item.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Marketing.Awards;

namespace ZenvaLix.Marketing.Targets.TargetResolvers
{
    public interface ITargetResolver
    {
        ICollection<ITarget> GetTargets(CampaignItem campaignItem);
    }
}
