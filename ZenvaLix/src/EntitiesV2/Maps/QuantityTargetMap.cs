/*
 * Maps QuantityTarget as a joined subclass in zenvaLix_QuantityTarget, keyed by QuantityTargetId,
 * with a required minimum quantity and order-line flag.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    using FluentNHibernate.Mapping;

    public class QuantityTargetMap : SubclassMap<QuantityTarget>
    {
        public QuantityTargetMap()
        {
            Table("zenvaLix_QuantityTarget");
            KeyColumn("QuantityTargetId");
            Map(x => x.QuantityTargetId).ReadOnly();
            Map(x => x.MinQuantity).Not.Nullable();
            Map(x => x.TargetOrderLine).Not.Nullable();
            Map(x => x.Guid);
        }
    }
}
