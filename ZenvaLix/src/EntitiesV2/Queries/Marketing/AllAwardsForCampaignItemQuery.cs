/*
 * Loads every Award with no filter through the marketing query cache region; ToList runs the query
 * immediately.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.EntitiesV2.Queries.Marketing
{
	public class AllAwardsForCampaignItemQuery : ICannedQuery<Award>
	{
		public IEnumerable<Award> Execute(NHibernate.ISession session)
		{
			return session.CreateQuery("from Award")
				.SetCacheable(true)
				.SetCacheRegion(Constants.Cache.Regions.MarketingFoundation)
				.Future<Award>().ToList();
		}
	}
}
