/*
 * Maps PercentOffOrderTotalAward as a joined subclass in zenvaLix_PercentOffOrderTotalAward, keyed
 * by PercentOffOrderTotalAwardId, with a required percent off.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class PercentOffOrderTotalAwardMap : SubclassMap<PercentOffOrderTotalAward>
    {
        public PercentOffOrderTotalAwardMap()
        {
            Table("zenvaLix_PercentOffOrderTotalAward");
            KeyColumn("PercentOffOrderTotalAwardId");
            Map(x => x.PercentOffOrderTotalAwardId).ReadOnly();
            Map(x => x.PercentOff).Not.Nullable();
            Map(x => x.Guid);
        }
    }
}
