/*
 * Loads every Target with no filter or parameter through the marketing query cache region; ToList
 * runs the query immediately.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.EntitiesV2.Queries.Marketing
{
	public class AllTargetsForCampaignItemQuery : ICannedQuery<Target>
	{
		public IEnumerable<Target> Execute(NHibernate.ISession session)
		{
			return session.CreateQuery("from Target")
				.SetCacheable(true)
				.SetCacheRegion(Constants.Cache.Regions.MarketingFoundation)
				.Future<Target>().ToList();
		}
	}
}
