/*
 * Maps DynamicOrderPropertyTarget as a joined subclass in zenvaLix_DynamicOrderPropertyTarget: a
 * key/value pair, a compare mode and a target order line.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class DynamicOrderPropertyTargetMap : SubclassMap<DynamicOrderPropertyTarget>
    {
        public DynamicOrderPropertyTargetMap()
        {
            Table("zenvaLix_DynamicOrderPropertyTarget");
            KeyColumn("DynamicOrderPropertyTargetId");
            Map(x => x.DynamicOrderPropertyTargetId).ReadOnly();
            // 4001 is one past 4000, which lifts the value column above the 4000-character string
            // size.
            Map(x => x.Value).Length(4001).Not.Nullable();
            // The brackets quote the column name, since key is a reserved word in SQL.
            Map(x => x.Key, "[key]").Length(255).Not.Nullable();
            Map(x => x.CompareMode).Not.Nullable();
            Map(x => x.TargetOrderLine).Not.Nullable();
            Map(x => x.Guid);
        }
    }
}
