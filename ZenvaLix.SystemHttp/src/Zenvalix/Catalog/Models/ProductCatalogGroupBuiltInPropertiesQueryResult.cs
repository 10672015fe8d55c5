namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// The built-in fields of one store.
    /// </summary>
    public class ProductCatalogGroupBuiltInPropertiesQueryResult : ProductCatalogGroupBase
    {
    }
}
