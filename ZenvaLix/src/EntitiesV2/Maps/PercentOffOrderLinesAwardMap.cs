/*
 * Maps PercentOffOrderLinesAward as a joined subclass in zenvaLix_PercentOffOrderLinesAward, keyed
 * by PercentOffOrderLinesAwardId, with a required percent off.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class PercentOffOrderLinesAwardMap : SubclassMap<PercentOffOrderLinesAward>
    {
        public PercentOffOrderLinesAwardMap()
        {
            Table("zenvaLix_PercentOffOrderLinesAward");
            KeyColumn("PercentOffOrderLinesAwardId");
            Map(x => x.PercentOffOrderLinesAwardId).ReadOnly();
            Map(x => x.PercentOff).Not.Nullable();
            Map(x => x.Guid);
        }
    }
}
