/*
 * Maps a product's per-culture name and descriptions, together with the property values attached
 * to that description.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class ProductDescriptionMap : BaseClassMap<ProductDescription>
    {
        public ProductDescriptionMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.ProductDescriptionId);

            Map(x => x.CultureCode).Not.Nullable();
            Map(x => x.DisplayName).Not.Nullable();
            // A length above 4000 makes NHibernate's SQL Server dialects use an unbounded text
            // type instead of a 4000-character column.
            Map(x => x.ShortDescription).Length(4001);
            Map(x => x.LongDescription).Length(4001);
            Map(x => x.Guid);

            HasMany(x => x.ProductDescriptionProperties)
                .AsSet()
                .Inverse()
                .Cascade.AllDeleteOrphan()
                .BatchSize(2000)
                .Cache.ReadWrite();

            References(x => x.Product).Cascade.SaveUpdate().Not.Nullable();
        }
    }
}
