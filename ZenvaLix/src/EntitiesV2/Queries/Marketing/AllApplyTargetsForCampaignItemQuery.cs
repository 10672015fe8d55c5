/*
 * Fetches the targets of one campaign item that are enabled for apply, through the query cache in
 * the marketing region.
 */
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.EntitiesV2.Queries.Marketing {
	public class AllApplyTargetsForCampaignItemQuery : ICannedQuery<Target> {
		private CampaignItem CampaignItem { get; set; }

		public AllApplyTargetsForCampaignItemQuery(CampaignItem campaignItem) {
			CampaignItem = campaignItem;
		}

		#region ICannedQuery<Target> Members

		public IEnumerable<Target> Execute(NHibernate.ISession session) {
			// ToList enumerates the future at once, so the query runs here rather than when the
			// caller iterates.
			return session.CreateQuery("from Target where CampaignItemId = :campaignItemId and EnabledForApply = 'true'")
				.SetParameter("campaignItemId", CampaignItem.CampaignItemId)
				.SetCacheable(true)
				.SetCacheRegion(Constants.Cache.Regions.MarketingFoundation)
				.Future<Target>().ToList();
		}

		#endregion
	}
}
