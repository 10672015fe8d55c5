/*
 * Maps PriceGroup with its VAT rate, name, deleted flag and created/modified fields. It is cached
 * read-write in the catalog region and linked to a Currency.
 */
using FluentNHibernate.Mapping;

namespace ZenvaLix.EntitiesV2.Maps
{
    public class PriceGroupMap : BaseClassMap<PriceGroup>
    {
        public PriceGroupMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);
            Id(x => x.PriceGroupId);

            Map(x => x.VATRate);
            Map(x => x.Name);
            Map(x => x.Deleted);
            Map(x => x.Description);
            Map(x => x.ModifiedBy);
            Map(x => x.ModifiedOn);
            Map(x => x.CreatedBy);
            Map(x => x.CreatedOn);
            Map(x => x.Guid);

            // SaveUpdate: saving or updating a price group also saves or updates its currency;
            // deletes do not cascade.
            References(x => x.Currency).Cascade.SaveUpdate();
        }
    }
}
