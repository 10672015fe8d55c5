/*
 * Maps one shipping price for a shipping method in a price group, cached in the transaction
 * region. Saving the price also saves both of its required references.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps{
    public class ShippingMethodPriceMap : BaseClassMap<ShippingMethodPrice>{
        public ShippingMethodPriceMap(){
            this.Cache.ReadWrite();
            this.Cache.Region(Constants.Cache.Regions.TransactionFoundation);
            this.Id(x => x.ShippingMethodPriceId);
            this.Map(x => x.Price);
            this.Map(x => x.Guid);
            this.References(x => x.PriceGroup).Cascade.SaveUpdate().Not.Nullable();
            this.References(x => x.ShippingMethod).Cascade.SaveUpdate().Not.Nullable();
        }
    }
}
