/*
 * Maps Target, with display and apply flags, cached read-write in the marketing region and tied to
 * a CampaignItem.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class TargetMap : BaseClassMap<Target>
    {
        public TargetMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.MarketingFoundation);
            Id(x => x.TargetId);

            Map(x => x.EnabledForDisplay);
            Map(x => x.EnabledForApply);
            Map(x => x.Guid);
       
            References(x => x.CampaignItem);
        }
    }
}
