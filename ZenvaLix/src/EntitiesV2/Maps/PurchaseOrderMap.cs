/*
 * Maps a purchase order with its totals, customer, status, currency, catalog group and billing
 * address, plus the child rows that point back to it through an OrderId column. Every child set is
 * inverse with delete-orphan cascade, so each child writes its own OrderId and is deleted when
 * removed from the order. This map sets no second-level cache for orders.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class PurchaseOrderMap : BaseClassMap<PurchaseOrder>
    {
        public PurchaseOrderMap()
        {
            Id(x => x.OrderId).Column("OrderId");
            // Generated.Never means NHibernate writes BasketId itself and does not read it back
            // from the database after an insert or update.
            Map(x => x.BasketId).Generated.Never();
            Map(x => x.OrderNumber);
            Map(x => x.CultureCode);
            Map(x => x.CreatedDate);
            Map(x => x.ModifiedOn);
            Map(x => x.CompletedDate);
            Map(x => x.Note);
            Map(x => x.VAT);
            Map(x => x.OrderTotal);
            Map(x => x.Discount);
            Map(x => x.DiscountTotal);
            Map(x => x.ShippingTotal);
            Map(x => x.PaymentTotal);
            Map(x => x.TaxTotal);
            Map(x => x.SubTotal);
            // The database fills in OrderGuid on insert. NHibernate leaves the column out of the
            // INSERT and reads the value back right afterwards.
            Map(x => x.OrderGuid).Generated.Insert();
            Map(x => x.Guid);

            References(x => x.Customer).Cascade.SaveUpdate();
            References(x => x.OrderStatus).Not.Nullable();
            References(x => x.BillingCurrency).Not.Nullable();
            References(x => x.ProductCatalogGroup).Not.Nullable();
            References(x => x.BillingAddress)
                .Column("BillingAddressId")
                .Cascade.SaveUpdate();
            
            HasMany(x => x.OrderLines)
                .KeyColumn("OrderId")
                .AsSet()
                .BatchSize(2000)
                .Inverse()
                .Cascade.AllDeleteOrphan();
            // Order properties share their table with line-level properties. The filter keeps only
            // rows with no OrderLineId, so a property tied to an order line never appears in this
            // set.
            HasMany(x => x.OrderProperties)
                .KeyColumn("OrderId")
                .AsSet()
                .BatchSize(2000)
                .ForeignKeyConstraintName("OrderPropertyId")
                .Inverse()
                .Cascade.AllDeleteOrphan()
                .Where("OrderLineId is null");
            HasMany(x => x.Shipments)
                .KeyColumn("OrderId")
                .AsSet()
                .BatchSize(2000)
                .Inverse()
                .Cascade.AllDeleteOrphan();
            HasMany(x => x.OrderStatusAudits)
                .KeyColumn("OrderId")
                .AsSet()
                .Inverse()
                .BatchSize(2000)
                .Cascade.AllDeleteOrphan();
            HasMany(x => x.Payments)
                .KeyColumn("OrderId")
                .AsSet()
                .Inverse()
                .Cascade.AllDeleteOrphan()
                .BatchSize(2000);
            HasMany(x => x.OrderAddresses)
                .KeyColumn("OrderId")
                .AsSet()
                .Inverse()
                .Cascade.AllDeleteOrphan()
                .BatchSize(2000);
            HasMany(x => x.Discounts)
                .KeyColumn("OrderId")
                .AsSet()
                .BatchSize(2000)
                .Inverse()
                .Cascade.AllDeleteOrphan();
        }
    }
}
