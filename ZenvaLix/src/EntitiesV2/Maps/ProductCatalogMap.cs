/*
 * Maps a product catalog for NHibernate through Fluent NHibernate: its scalar columns, required
 * links to a price group and a catalog group, its categories and descriptions, its property rows,
 * and a join table of allowed price groups. Catalogs and their cached collections share the
 * read-write second-level cache region that the other catalog maps use.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class ProductCatalogMap : BaseClassMap<ProductCatalog>
    {
        public ProductCatalogMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.ProductCatalogId);

            Map(x => x.Name).Not.Nullable();
            Map(x => x.Deleted);
            Map(x => x.CreatedBy);
            Map(x => x.CreatedOn);
            Map(x => x.DisplayOnWebSite);
            Map(x => x.ModifiedBy);
            Map(x => x.ModifiedOn);
            Map(x => x.ShowPricesIncludingVAT);
            Map(x => x.SortOrder);
            Map(x => x.LimitedAccess);
            Map(x => x.Guid);

            References(x => x.PriceGroup).Cascade.SaveUpdate().Not.Nullable();
            References(x => x.ProductCatalogGroup).Cascade.SaveUpdate().Not.Nullable();
            References(x => x.Definition).Cascade.SaveUpdate();

            HasMany(x => x.Categories)
                .AsSet()
                .BatchSize(200)
                .Inverse()
                .Cascade.AllDeleteOrphan()
                .Cache.ReadWrite();

            // Property rows point at the catalog through EntityId, which holds the catalog's Guid
            // rather than its id. This side is not inverse, so the catalog writes that column, and
            // removing a row from the collection does not delete it.
            HasMany(x => x.Properties)
                .KeyColumn("EntityId")
                .PropertyRef("Guid")
                .Cascade.SaveUpdate();

            HasMany(x => x.ProductCatalogDescriptions)
                 .AsSet()
                 .Inverse()
                 .Cascade.AllDeleteOrphan()
                 .BatchSize(200)
                 .Cache.ReadWrite();

            HasManyToMany(x => x.AllowedPriceGroups)
                .AsSet()
                .Table("zenvaLix_ProductCatalogPriceGroupRelation")
                .BatchSize(200)
                .Cache.ReadWrite();
        }
    }
}
