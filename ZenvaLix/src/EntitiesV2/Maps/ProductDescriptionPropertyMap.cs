/*
 * Maps one value of a product definition field within one product description. Both references are
 * required, and the description reference writes the key that the description's inverse property
 * set reads.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class ProductDescriptionPropertyMap : BaseClassMap<ProductDescriptionProperty>
    {
        public ProductDescriptionPropertyMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.ProductDescriptionPropertyId);

            Map(x => x.Value).Length(4001);
            Map(x => x.Guid);

            References(x => x.ProductDefinitionField).Cascade.SaveUpdate().Not.Nullable();
            References(x => x.ProductDescription).Cascade.SaveUpdate().Not.Nullable();
        }
    }
}
