/*
 * Maps PriceGroupPrice for NHibernate; Price and DiscountPrice may be null.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Spike
{
    public sealed class PriceGroupPriceMap : ClassMap<PriceGroupPrice>
    {
        public PriceGroupPriceMap()
        {
            Id(x => x.PriceGroupPriceId);

            Map(x => x.ProductId);
            Map(x => x.PriceGroupId);
            Map(x => x.Price).Nullable();
            Map(x => x.DiscountPrice).Nullable();
            // PriceGroup is mapped as a many-to-one as well as the plain PriceGroupId column.
            References(x => x.PriceGroup);
        }
    }
}
