/*
 * Collects awards for a campaign item by asking each injected award resolver in list order and
 * concatenating what they return into one new list.
 */
using System.Collections.Generic;

using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Marketing.Awards.AwardResolvers {
  public class AwardAggregator : IAwardAggregator {
    private IList<IAwardResolver> _awardResolver = new List<IAwardResolver>();
    public IList<IAwardResolver> AwardResolver { get { return _awardResolver; } set { _awardResolver = value; } }


    public AwardAggregator(IList<IAwardResolver> awardResolver) {
      AwardResolver = awardResolver;
    }

    public IList<IAward> GetAwards(CampaignItem campaignItem) {
      var list = new List<IAward>();

      foreach (var awardResolver in AwardResolver) {
        // Nothing is de-duplicated, so an award returned by two resolvers appears twice in the
        // result.
        list.AddRange(awardResolver.GetAwards(campaignItem));
      }
      return list;
    }
  }
}
