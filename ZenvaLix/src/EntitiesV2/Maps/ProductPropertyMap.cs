/*
 * Maps ProductProperty with read-write caching in the catalog region. Its definition field is
 * fetched by join, and save or update cascades to both the field and the product.
 */
namespace ZenvaLix.EntitiesV2.Maps
{

    public class ProductPropertyMap : BaseClassMap<ProductProperty>
    {
        public ProductPropertyMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.ProductPropertyId);

            Map(x => x.Value).Length(4001);

            Map(x => x.Guid);

            References(x => x.ProductDefinitionField).Fetch.Join().Cascade.SaveUpdate();
            References(x=>x.Product).Cascade.SaveUpdate();
        }

    }
}
