/*
 * Resolves targets for a campaign item from a dictionary keyed by campaign item. The dictionary is
 * built on first use by one repository query that groups every target under its campaign item, and
 * it is reused afterwards until LoadAllTargets replaces it.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.EntitiesV2.Queries.Marketing;

namespace ZenvaLix.Marketing.Targets.TargetResolvers {
  public class DefaultTargetResolver : ITargetResolver {
    private Dictionary<CampaignItem, ICollection<ITarget>> _targets;

    IRepository<Target> TargetRepository { get; set; }

    public DefaultTargetResolver(IRepository<Target> targetRepository) {
      this.TargetRepository = targetRepository;
    }

    public ICollection<ITarget> GetTargets(CampaignItem campaignItem) {
      if (_targets == null)
        LoadAllTargets();

      if (_targets.ContainsKey(campaignItem)) {
        return _targets[campaignItem];
      } 
      
        // An item with no targets gets a new empty collection instead of null.
        return new Collection<ITarget>();
    }

    public virtual void LoadAllTargets() {
      _targets = new Dictionary<CampaignItem, ICollection<ITarget>>();
      IEnumerable<Target> targets = this.TargetRepository.Select(new AllTargetsForCampaignItemQuery());

      foreach (Target target in targets) {
        if (!_targets.ContainsKey(target.CampaignItem))
          _targets[target.CampaignItem] = new Collection<ITarget>();

        _targets[target.CampaignItem].Add(target);
      }
    }
  }
}
