/*
 * Maps the price-group price entity with a read-write second-level cache in a shared region, and
 * requires every row to reference both a price group and a product.
 */
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class PriceGroupPriceMap : BaseClassMap<PriceGroupPrice>
    {
        public PriceGroupPriceMap()
        {
            Cache.ReadWrite();
            Cache.Region("CatalogFoundation");

            Id(x => x.PriceGroupPriceId);

            Map(x => x.Price);
            Map(x => x.DiscountPrice);

            // Saving or updating this entity cascades the save or update to the referenced price
            // group and product.
            References(x => x.PriceGroup).Cascade.SaveUpdate().Not.Nullable();
            References(x => x.Product).Cascade.SaveUpdate().Not.Nullable();
        }
    }
}
