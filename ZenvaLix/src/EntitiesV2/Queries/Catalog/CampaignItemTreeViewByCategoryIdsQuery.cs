/*
 * Looks up campaign items by id and returns lightweight CampaignItem objects with only Name and
 * CampaignItemId set. A null or empty id list returns an empty list without touching the database.
 */
using System.Collections.Generic;
using System.Linq;
using NHibernate;
using NHibernate.Transform;

namespace ZenvaLix.EntitiesV2.Queries.Catalog
{
    public class CampaignItemTreeViewByCategoryIdsQuery : ICannedQuery<CampaignItem>
    {
        private readonly IList<int> _campaignItemIds;

        public CampaignItemTreeViewByCategoryIdsQuery(IList<int> campaignItemIds)
        {
            _campaignItemIds = campaignItemIds;
        }

        public IEnumerable<CampaignItem> Execute(ISession session)
        {
            if(_campaignItemIds == null || _campaignItemIds.Count == 0)
            {
                return new List<CampaignItem>();
            }
                
            // AliasToBeanResultTransformer builds new CampaignItem objects from the two aliases.
            // They are not session entities, and all their other properties keep default values.
            return session.CreateQuery(
				@"
				SELECT
					campaignItem.Name AS Name,
					campaignItem.CampaignItemId AS CampaignItemId
				FROM CampaignItem campaignItem
				WHERE campaignItem.CampaignItemId in (:ids)
			").SetParameterList("ids", _campaignItemIds)
			.SetResultTransformer(new AliasToBeanResultTransformer(typeof (CampaignItem)))
			.SetCacheRegion(Constants.Cache.Regions.MarketingFoundation)
			.Future<CampaignItem>()
			.ToList();

        }
    }
}
