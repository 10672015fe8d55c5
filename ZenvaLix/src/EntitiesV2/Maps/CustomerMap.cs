/*
 * Maps Customer with required first and last names, and the customer owns its addresses.
 */
using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class CustomerMap : BaseClassMap<Customer>
    {
        public CustomerMap()
        {
            this.Id((x => x.CustomerId));
            this.Map(x => x.FirstName).Not.Nullable();
            this.Map(x => x.LastName).Not.Nullable();
            this.Map(x => x.EmailAddress);
            this.Map(x => x.PhoneNumber);
            this.Map(x => x.MobilePhoneNumber);
            // With Generated.Never, NHibernate writes MemberId itself and does not read it back
            // after an insert.
            this.Map(x => x.MemberId).Generated.Never();
            this.Map(x => x.Guid);
            // The collection is inverse, so Address rows hold the key. Removing an address from
            // the set deletes it, and up to 200 address collections load per query.
            this.HasMany(x => (IEnumerable<Address>)x.Addresses).Cascade.AllDeleteOrphan().Inverse().BatchSize(200);
        }
    }
}
