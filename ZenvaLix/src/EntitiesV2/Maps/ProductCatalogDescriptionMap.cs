/*
 * Maps ProductCatalogDescription, the cached display name for one culture of a product catalog,
 * with a required link to the catalog.
 */
namespace ZenvaLix.EntitiesV2.Maps
{
    public class ProductCatalogDescriptionMap : BaseClassMap<ProductCatalogDescription>
    {
        public ProductCatalogDescriptionMap()
        {
            this.Cache.ReadWrite();
            // The region name is written as a string literal, where the other maps use the
            // constants in Constants.Cache.Regions.
            this.Cache.Region("CatalogFoundation");
            this.Id((x => x.ProductCatalogDescriptionId));
            this.Map(x => x.CultureCode).Not.Nullable();
            this.Map(x => x.DisplayName).Not.Nullable();
            this.Map(x => x.Guid);
            this.References<ProductCatalog>(x => x.ProductCatalog).Not.Nullable().Cascade.SaveUpdate();
        }
    }
}
