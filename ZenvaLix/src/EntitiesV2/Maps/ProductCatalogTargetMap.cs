/*
 * Maps ProductCatalogTarget as a joined subclass in zenvaLix_ProductCatalogTarget, keyed by
 * ProductCatalogTargetId, holding a required catalog name.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    using FluentNHibernate.Mapping;

    public class ProductCatalogTargetMap : SubclassMap<ProductCatalogTarget>
    {
        public ProductCatalogTargetMap()
        {
            Table("zenvaLix_ProductCatalogTarget");
            KeyColumn("ProductCatalogTargetId");
            Map(x => x.ProductCatalogTargetId).ReadOnly();
            Map(x => x.Name).Not.Nullable();
            Map(x => x.Guid);
        }
    }
}
