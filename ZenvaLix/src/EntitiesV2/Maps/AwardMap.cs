/*
 * Maps Award with a read-write second-level cache in the MarketingFoundation region and a
 * many-to-one link to its CampaignItem.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
	public class AwardMap : BaseClassMap<Award>
	{
		public AwardMap()
		{
			Cache.ReadWrite();
			Cache.Region("MarketingFoundation");

			Id(x => x.AwardId);
			Map(x => x.Name).Not.Nullable();
			Map(x => x.Guid);
			References(x => x.CampaignItem);
		}
	}
}
