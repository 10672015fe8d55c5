using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class CountryMap : BaseClassMap<Country>
    {
        public CountryMap()
        {
            this.Cache.ReadWrite();
            // Countries are cached read-write in the TransactionFoundation region.
            this.Cache.Region(Constants.Cache.Regions.TransactionFoundation);
            this.Id((x => x.CountryId));
            this.Map(x => x.Name).Not.Nullable();
            this.Map(x => x.Culture).Not.Nullable();
            this.Map(x => x.Deleted);
            this.Map(x => x.Guid);
            // Save-update cascade on a many-to-many; deleting a country removes only the
            // link rows in zenvaLix_ShippingMethodCountry, not the shipping methods themselves.
            this.HasManyToMany(x => (IEnumerable<ShippingMethod>)x.ShippingMethods).AsSet().Cascade.SaveUpdate().Table("zenvaLix_ShippingMethodCountry");
            this.HasManyToMany(x => (IEnumerable<PaymentMethod>)x.PaymentMethods).AsSet().Inverse().Table("zenvaLix_PaymentMethodCountry");
        }
    }
}
