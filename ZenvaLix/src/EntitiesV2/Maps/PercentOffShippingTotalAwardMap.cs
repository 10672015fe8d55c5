/*
 * Maps PercentOffShippingTotalAward as a joined subclass in zenvaLix_PercentOffShippingTotalAward,
 * keyed by PercentOffShippingTotalAwardId, with a required percent off.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class PercentOffShippingTotalAwardMap : SubclassMap<PercentOffShippingTotalAward>
    {
        public PercentOffShippingTotalAwardMap()
        {
            Table("zenvaLix_PercentOffShippingTotalAward");
            KeyColumn("PercentOffShippingTotalAwardId");
            Map(x => x.PercentOffShippingTotalAwardId).ReadOnly();
            Map(x => x.PercentOff).Not.Nullable();
            Map(x => x.Guid);
        }
    }
}
