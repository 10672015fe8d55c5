/*
 * Maps a price group's VAT rate, name, description, audit fields and deleted flag. It also adds a
 * reference to the group's currency entity.
 */
using FluentNHibernate.Automapping;
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Spike
{
    public sealed class PriceGroupMap : ClassMap<PriceGroup>
    {
        public PriceGroupMap()
        {
            Id(x => x.PriceGroupId);
            Map(x => x.VATRate);
            Map(x => x.Name);
            Map(x => x.CurrencyId);
            Map(x => x.Deleted);
            Map(x => x.Description);
            Map(x => x.ModifiedBy);
            Map(x => x.ModifiedOn);
            Map(x => x.CreatedBy);
            Map(x => x.CreatedOn);

            References( x => x.Currency);
        }
    }
}
