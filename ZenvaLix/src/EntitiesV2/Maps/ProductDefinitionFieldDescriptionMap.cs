/*
 * Maps a per-culture display name and description for a product definition field, cached
 * read-write in the catalog region. Its required field reference writes the key that the field's
 * inverse description set reads.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class ProductDefinitionFieldDescriptionMap : BaseClassMap<ProductDefinitionFieldDescription>
    {
        public ProductDefinitionFieldDescriptionMap()
        {
            Cache.ReadWrite();
            Cache.Region(Constants.Cache.Regions.CatalogFoundation);

            Id(x => x.ProductDefinitionFieldDescriptionId);

            Map(x => x.CultureCode).Not.Nullable();
            Map(x => x.DisplayName).Not.Nullable();
            Map(x => x.Description);
            Map(x => x.Guid);

            References(x => x.ProductDefinitionField).Cascade.SaveUpdate().Not.Nullable();
        }
    }
}
