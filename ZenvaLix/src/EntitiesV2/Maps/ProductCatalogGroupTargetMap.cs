/*
 * Maps ProductCatalogGroupTarget as a joined subclass in zenvaLix_ProductCatalogGroupTarget, keyed
 * by ProductCatalogGroupTargetId, holding a required group name.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    using FluentNHibernate.Mapping;

    public class ProductCatalogGroupTargetMap : SubclassMap<ProductCatalogGroupTarget>
    {
        public ProductCatalogGroupTargetMap()
        {
            Table("zenvaLix_ProductCatalogGroupTarget");
            KeyColumn("ProductCatalogGroupTargetId");
            Map(x => x.ProductCatalogGroupTargetId).ReadOnly();
            Map(x => x.Name).Not.Nullable();
            Map(x => x.Guid);
        }
    }
}
