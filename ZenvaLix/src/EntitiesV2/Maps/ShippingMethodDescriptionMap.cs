/*
 * Maps a shipping method's display text for one culture, cached in the transaction region. Saving
 * a description also saves its required shipping method.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps{
    public class ShippingMethodDescriptionMap : BaseClassMap<ShippingMethodDescription>{
        public ShippingMethodDescriptionMap(){
            this.Cache.ReadWrite();
            this.Cache.Region(Constants.Cache.Regions.TransactionFoundation);
            this.Id(x => x.ShippingMethodDescriptionId);
            this.Map(x => x.DisplayName).Not.Nullable();
            this.Map(x => x.Description);
            this.Map(x => x.DeliveryText);
            this.Map(x => x.CultureCode).Not.Nullable();
            this.Map(x => x.Guid);
            this.References(x => x.ShippingMethod).Cascade.SaveUpdate().Not.Nullable();
        }
    }
}
