/*
 * Resolves awards for a campaign item from an in-memory dictionary keyed by campaign item. The
 * dictionary is filled on first use by one repository query and kept for the life of the instance,
 * so repository changes are not picked up until LoadAllAwards runs again.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;

using ZenvaLix.EntitiesV2;
using ZenvaLix.EntitiesV2.Queries;
using ZenvaLix.EntitiesV2.Queries.Marketing;

namespace ZenvaLix.Marketing.Awards.AwardResolvers {
  public class DefaultAwardResolver : IAwardResolver {
    private Dictionary<CampaignItem, ICollection<IAward>> _awards;

    public IRepository<Award> AwardRepository { get; set; }
    public DefaultAwardResolver(IRepository<Award> awardRepository) {
      AwardRepository = awardRepository;
    }

    public ICollection<IAward> GetAwards(CampaignItem campaignItem) {
      if (_awards == null)
        LoadAllAwards();

      if (_awards.ContainsKey(campaignItem)) {
        return _awards[campaignItem];
      } 
      
        // An item with no awards gets a fresh empty collection rather than null.
        return new Collection<IAward>();
    }

    public virtual void LoadAllAwards() {
      _awards = new Dictionary<CampaignItem, ICollection<IAward>>();
      IEnumerable<Award> awards = AwardRepository.Select(new AllAwardsForCampaignItemQuery());

      foreach (var cpa in awards) {
        if (!_awards.ContainsKey(cpa.CampaignItem))
          _awards[cpa.CampaignItem] = new Collection<IAward>();

        _awards[cpa.CampaignItem].Add(cpa);
      }
    }
  }
}
