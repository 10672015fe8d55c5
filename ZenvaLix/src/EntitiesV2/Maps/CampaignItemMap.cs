/*
 * Maps a campaign item of a campaign, with its flags, priority, audit fields and definition, in
 * the MarketingFoundation cache region. Its properties are held as a cached set that the item owns
 * for saving and deleting.
 */
using System;
using FluentNHibernate.Mapping;
using NHibernate;


namespace ZenvaLix.EntitiesV2.Maps
{
	public class CampaignItemMap : BaseClassMap<CampaignItem>
	{
		public CampaignItemMap()
		{
			Cache.ReadWrite();
			Cache.Region(Constants.Cache.Regions.MarketingFoundation);

			Id(x => x.CampaignItemId);
			References(x => x.Campaign);
			Map(x => x.Name).Nullable();
			Map(x => x.Enabled).Not.Nullable();
			Map(x => x.Deleted).Not.Nullable();
			Map(x => x.Priority).Nullable();
			Map(x => x.AllowNextCampaignItems).Nullable();
			Map(x => x.CreatedOn);
			
			Map(x => x.AnyTargetAppliesAwards).Not.Nullable();
			Map(x => x.AnyTargetAdvertises).Not.Nullable();

			Map(x => x.ModifiedOn);
			Map(x => x.CreatedBy).Nullable();
			Map(x => x.ModifiedBy).Nullable();
			Map(x => x.Guid);

			// Inverse, so the CampaignItem reference on each property writes the foreign key;
			// AllDeleteOrphan cascades saves and deletes and removes properties dropped from this
			// set.
			HasMany(x => x.CampaignItemProperties).AsSet().Inverse().Cascade.AllDeleteOrphan().Cache.ReadWrite();
			References(x => x.Definition);

		}
	}
}
