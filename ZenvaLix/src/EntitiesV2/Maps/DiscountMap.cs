/*
 * Maps discounts to their purchase order and to the order lines they apply to; unlike the other
 * maps, it sets no second-level cache.
 */
using System;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class DiscountMap : BaseClassMap<Discount>
    {
        public DiscountMap()
        {
            Id(x => x.DiscountId);
            Map(x => x.CampaignName).Nullable();
            Map(x => x.CampaignItemName).Nullable();
            Map(x => x.Description).Nullable();
            Map(x => x.AmountOffTotal).Not.Nullable();
            Map(x => x.CreatedOn);
            Map(x => x.ModifiedOn);
            Map(x => x.CreatedBy);
            Map(x => x.ModifiedBy);
            Map(x => x.Guid);
            // Order lines link through zenvaLix_OrderLineDiscountRelation. The set has no cascade,
            // so unsaved lines are not saved along with the discount.
            HasManyToMany(x => x.OrderLines).AsSet().Table("zenvaLix_OrderLineDiscountRelation").BatchSize(DatabaseConstants.MaximumCommandBatchSize);
            // The purchase order's key is stored in the OrderId column.
            References(x => x.PurchaseOrder).Column("OrderId");
        }
    }
}
