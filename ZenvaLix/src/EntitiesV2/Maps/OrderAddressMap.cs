/*
 * Maps OrderAddress, a copy of an address kept with an order. Unlike Address, the name, first
 * line, postal code and city are required here, and it links to a country and optionally to an
 * order.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class OrderAddressMap : BaseClassMap<OrderAddress>
    {
        public OrderAddressMap()
        {
            this.Id((x => x.OrderAddressId));
            this.Map(x => x.FirstName).Not.Nullable();
            this.Map(x => x.LastName).Not.Nullable();
            this.Map(x => x.EmailAddress);
            this.Map(x => x.PhoneNumber);
            this.Map(x => x.MobilePhoneNumber);
            this.Map(x => x.Line1).Not.Nullable();
            this.Map(x => x.Line2);
            this.Map(x => x.PostalCode).Not.Nullable();
            this.Map(x => x.City).Not.Nullable();
            // The column name is given in square brackets, which pass into the generated SQL as a
            // quoted identifier.
            this.Map(x => x.State).Column("[State]");
            this.Map(x => x.Attention);
            this.Map(x => x.CompanyName);
            this.Map(x => x.AddressName);
            this.Map(x => x.Guid);
            this.References(x => x.Country).Cascade.SaveUpdate().Not.Nullable();
            // The foreign key column is OrderId, and it may be null because there is no
            // Not.Nullable.
            this.References(x => x.PurchaseOrder).Column("OrderId").Cascade.SaveUpdate();
        }
    }
}
