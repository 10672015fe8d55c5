/*
 * Maps a shipment of an order with its price, tax and tracking data, address, shipping method,
 * order lines and discounts.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class ShipmentMap : BaseClassMap<Shipment>
    {
        public ShipmentMap()
        {
            Id(x => x.ShipmentId);
            Map(x => x.ShipmentName).Not.Nullable();
            Map(x => x.CreatedOn);
            Map(x => x.CreatedBy);
            Map(x => x.ShipmentPrice);
            Map(x => x.DeliveryNote).Length(4001);
            Map(x => x.TrackAndTrace);
            Map(x => x.Tax);
            Map(x => x.TaxRate);
            Map(x => x.ShipmentTotal);
            Map(x => x.ShipmentDiscount);
            Map(x => x.Guid);
            References(x => x.ShipmentAddress)
                .Column("ShipmentAddressId")
                .Cascade.SaveUpdate();
            References(x => x.ShippingMethod).Not.Nullable();
            // OrderId is the same column that the order's inverse Shipments set reads, so this
            // reference is what links a shipment to its order.
            References(x => x.PurchaseOrder).Column("OrderId").Not.Nullable();
            HasMany(x => x.OrderLines)
                .AsSet();

            // Discounts are linked through a join table written from this side. There is no
            // cascade, so each discount must already be saved before the shipment is flushed.
            HasManyToMany(x => x.Discounts)
                .AsSet()
                .Table("zenvaLix_ShipmentDiscountRelation")
                .BatchSize(200);
        }
    }
}
