/*
 * Maps a shipping method with its eligible countries, payment methods and catalog groups, its
 * per-price-group prices and its per-culture descriptions, all cached read-write.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps{
    public class ShippingMethodMap : BaseClassMap<ShippingMethod>{
        public ShippingMethodMap(){
            this.Cache.ReadWrite();
            this.Cache.Region(Constants.Cache.Regions.TransactionFoundation);
            this.Id(x => x.ShippingMethodId);
            this.Map(x => x.Name).Not.Nullable();
            this.Map(x => x.ImageMediaId).Generated.Never();
            this.Map(x => x.ServiceName);
            this.Map(x => x.Deleted);
            this.Map(x => x.Guid);
            this.HasManyToMany(x => x.EligibleCountries).AsSet().Table("zenvaLix_ShippingMethodCountry").BatchSize(500).Cache.ReadWrite();
            this.HasManyToMany(x => x.EligiblePaymentMethods).AsSet().Table("zenvaLix_ShippingMethodPaymentMethods").Cache.ReadWrite();
            // Uses the same join table as the catalog group's ShippingMethods mapping, so both
            // sides map one relation.
            this.HasManyToMany(x => x.EligibleProductCatalogGroups).AsSet().Table("zenvaLix_ProductCatalogGroupShippingMethodMap")
                .Cache.ReadWrite();
            // Prices and descriptions own their key through Inverse and are deleted when removed
            // from the set. Each set loads for up to 2000 methods per query.
            this.HasMany(x => x.ShippingMethodPrices).AsSet().Cascade.AllDeleteOrphan().Inverse().BatchSize(2000).Cache.ReadWrite();
            this.HasMany(x => x.ShippingMethodDescriptions).AsSet().Cascade.AllDeleteOrphan().Inverse().BatchSize(2000).Cache.ReadWrite();
            this.References(x=>x.DefaultPaymentMethod).Column("PaymentMethodId");
        }
    }
}
