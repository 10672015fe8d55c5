/*
 * Maps the Address entity with Fluent NHibernate: an identifier, plain columns named after their
 * properties, and two required many-to-one links, to Country and Customer, which are saved along
 * with the address.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class AddressMap : BaseClassMap<Address>
    {
        public AddressMap()
        {
            this.Id((x => x.AddressId));
            this.Map(x => x.Line1);
            this.Map(x => x.Line2);
            this.Map(x => x.PostalCode);
            this.Map(x => x.City);
            this.Map(x => x.State);
            this.Map(x => x.Attention);
            this.Map(x => x.CompanyName);
            this.Map(x => x.AddressName);
            this.Map(x => x.FirstName);
            this.Map(x => x.LastName);
            this.Map(x => x.EmailAddress);
            this.Map(x => x.PhoneNumber);
            this.Map(x => x.MobilePhoneNumber);
            this.Map(x => x.Guid);
            // Saving an address also saves or updates its country, and the foreign key may not be
            // null.
            this.References(x => x.Country).Cascade.SaveUpdate().Not.Nullable();
            this.References(x => x.Customer).Cascade.SaveUpdate().Not.Nullable();
        }
    }
}
