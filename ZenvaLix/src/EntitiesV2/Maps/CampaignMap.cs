/*
 * Maps campaigns to the database with a read-write second-level cache in the marketing region;
 * each campaign owns its items and is linked to product catalog groups through a join table.
 */
using System;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class CampaignMap : BaseClassMap<Campaign>
    {
        public CampaignMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.MarketingFoundation);

            Id(x => x.CampaignId);
            Map(x => x.Name).Nullable();
            Map(x => x.StartsOn).Not.Nullable();
            Map(x => x.EndsOn).Not.Nullable();
            Map(x => x.Enabled).Not.Nullable();
            Map(x => x.Priority).Nullable();
            Map(x => x.Deleted).Not.Nullable();
            Map(x => x.CreatedOn);
            Map(x => x.CreatedBy);
            Map(x => x.ModifiedOn);
            Map(x => x.ModifiedBy);
			Map(x => x.Guid);
            // Inverse means each item's own reference writes the foreign key. Cascade.All saves
            // and deletes items along with the campaign, but it has no delete-orphan, so an item
            // removed from the collection is not deleted.
            HasMany<CampaignItem>(x => x.CampaignItems).Cascade.All().Inverse().BatchSize(DatabaseConstants.MaximumCommandBatchSize);
            // The set of product catalog groups has its own read-write collection cache, kept
            // apart from the cached campaign rows.
            HasManyToMany(x => x.ProductCatalogGroups).AsSet().Table("zenvaLix_ProductCatalogGroupCampaignRelation").Cache.ReadWrite();
        }
    }
}
