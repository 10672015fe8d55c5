/*
 * Maps an order line with FluentNHibernate. It covers the scalar columns, many-to-one links to the
 * line's shipment and to its required purchase order, and two inverse collections.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps {
    public class OrderLineMap : BaseClassMap<OrderLine> {
        public OrderLineMap() {
            this.Id(x => x.OrderLineId);
            this.Map(x => x.Sku).Not.Nullable();
            this.Map(x => x.ProductName).Not.Nullable();
            this.Map(x => x.Price);
            this.Map(x => x.Quantity);
            this.Map(x => x.CreatedOn);
            this.Map(x => x.CreatedBy);
            this.Map(x => x.Discount);
            this.Map(x => x.UnitDiscount);
            this.Map(x => x.VAT);
            this.Map(x => x.Total);
			this.Map(x => x.VATRate);
			this.Map(x => x.VariantSku);
            this.Map(x => x.Guid);

			this.References(x => x.Shipment);

            // Inverse leaves the join-table rows to the discount side, so adding a discount to
            // this set alone writes nothing. BatchSize loads the sets of up to 100 lines in one
            // query.
            this.HasManyToMany(x => x.Discounts).AsSet().Table("zenvaLix_OrderLineDiscountRelation").BatchSize(100).Inverse();

            // AllDeleteOrphan deletes a property row once it is removed from this set.
            this.HasMany(x => x.OrderProperties).AsSet().KeyColumn("OrderLineId").BatchSize(100).Inverse().Cascade.AllDeleteOrphan();

            this.References(x => x.PurchaseOrder).Column("OrderId").Not.Nullable();
        }
    }
}
