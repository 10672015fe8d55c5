/*
 * Maps PaymentMethod with caching in the transaction region. It owns three child sets
 * (descriptions, fees and properties) and keeps two many-to-many eligibility lists in link tables.
 */
using System.Collections.Generic;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class PaymentMethodMap : BaseClassMap<PaymentMethod>
    {
        public PaymentMethodMap()
        {
            this.Cache.ReadWrite();
            this.Cache.Region(Constants.Cache.Regions.TransactionFoundation);
            this.Id((x => x.PaymentMethodId));
            this.Map(x => x.Name).Not.Nullable();
            this.Map(x => x.FeePercent);
            this.Map(x => x.ImageMediaId).Generated.Never();
            this.Map(x => x.PaymentMethodServiceName);
            this.Map(x => x.Pipeline);
            this.Map(x => x.Enabled);
            this.Map(x => x.Deleted);
            this.Map(x => x.ModifiedOn);
            this.Map(x => x.ModifiedBy);
            this.Map(x => x.Guid);
            // The definition is optional, and since there is no cascade the referenced definition
            // has to be saved on its own.
            this.References(x => x.Definition).Nullable();
            // All three child sets are inverse with AllDeleteOrphan, so the children hold the key,
            // and removing one from its set deletes its row.
            this.HasMany(x => (IEnumerable<PaymentMethodDescription>)x.PaymentMethodDescriptions).AsSet().Inverse().Cascade.AllDeleteOrphan().Cache.ReadWrite();
            this.HasMany(x => (IEnumerable<PaymentMethodFee>)x.PaymentMethodFees).Inverse().AsSet().Cascade.AllDeleteOrphan().Cache.ReadWrite();
            this.HasMany(x => (IEnumerable<PaymentMethodProperty>)x.PaymentMethodProperties).Inverse().AsSet().Cascade.AllDeleteOrphan().Cache.ReadWrite();
            // The side here is not inverse, while CountryMap marks the same table as inverse, so
            // link rows are written from the payment method. With no cascade, the countries must
            // already be persisted.
            this.HasManyToMany(x => (IEnumerable<Country>)x.EligibleCountries).AsSet().Table("zenvaLix_PaymentMethodCountry").Cache.ReadWrite();
            this.HasManyToMany(x => (IEnumerable<ProductCatalogGroup>)x.EligibleProductCatalogGroups).AsSet().Table("zenvaLix_ProductCatalogGroupPaymentMethodMap").Cache.ReadWrite();
        }
    }
}
