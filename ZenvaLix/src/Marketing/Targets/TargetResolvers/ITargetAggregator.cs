/*
 * Declares gathering the targets of a campaign item, split into display targets and apply targets,
 * both typed as ITarget lists.
 */
using System.Collections.Generic;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Infrastructure.Logging;

namespace ZenvaLix.Marketing.Targets.TargetResolvers
{
    public interface ITargetAggregator
    {
        IList<ITarget> GetDisplayTargets(CampaignItem campaignItem);
        IList<ITarget> GetApplyTargets(CampaignItem campaignItem);
    }
}
