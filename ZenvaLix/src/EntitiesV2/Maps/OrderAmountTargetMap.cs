/*
 * Maps OrderAmountTarget as a joined subclass in zenvaLix_OrderAmountTarget, keyed by
 * OrderAmountTargetId and storing a required minimum order amount.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    using FluentNHibernate.Mapping;

    public class OrderAmountTargetMap : SubclassMap<OrderAmountTarget>
    {
        public OrderAmountTargetMap()
        {
            Table("zenvaLix_OrderAmountTarget");
            KeyColumn("OrderAmountTargetId");
            Map(x => x.OrderAmountTargetId).ReadOnly();
            Map(x => x.MinAmount).Not.Nullable();
            Map(x => x.Guid);
        }
    }
}
