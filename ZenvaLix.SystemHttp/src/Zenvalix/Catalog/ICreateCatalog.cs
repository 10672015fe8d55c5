using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Catalog
{
    /// <summary>
    /// Builds a new product catalog in a store; the caller validates, sorts and saves it.
    /// </summary>
    public interface ICreateCatalog
    {
        ProductCatalog CreateNewCatalog(CreateCatalogRequest request);
    }
}
