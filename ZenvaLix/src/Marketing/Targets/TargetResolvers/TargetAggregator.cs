/*
 * Merges targets for a campaign item across all injected resolvers. One list is filtered to
 * targets enabled for display and the other to targets enabled for apply. Each call queries every
 * resolver again and concatenates the results in resolver order.
 */
using System.Collections.Generic;
using System.Linq;

using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;

namespace ZenvaLix.Marketing.Targets.TargetResolvers {
  public class TargetAggregator : ITargetAggregator {
    IList<ITargetResolver> _targetResolvers = new List<ITargetResolver>();
    IList<ITargetResolver> TargetResolvers { get { return _targetResolvers; } set { _targetResolvers = value; } }


    public TargetAggregator(IList<ITargetResolver> targetResolver) {
      this.TargetResolvers = targetResolver;
    }

    #region ITargetAggregator Members

    public IList<ITarget> GetDisplayTargets(CampaignItem campaignItem) {
      var list = new List<ITarget>();

      foreach (ITargetResolver resolver in TargetResolvers) {
        // A target enabled for both flags appears in both lists, and a target enabled for neither
        // appears in none.
        var targets = resolver.GetTargets(campaignItem).Where(x => x.EnabledForDisplay).ToList();
        if (targets != null) {
          list.AddRange(targets);
        }
      }
      return list;
    }

    public IList<ITarget> GetApplyTargets(CampaignItem campaignItem) {
      var list = new List<ITarget>();

      foreach (ITargetResolver resolver in TargetResolvers) {
        var targets = resolver.GetTargets(campaignItem).Where(x => x.EnabledForApply).ToList();
        if (targets != null) {
          list.AddRange(targets);
        }
      }
      return list;
    }
    #endregion
  }
}
