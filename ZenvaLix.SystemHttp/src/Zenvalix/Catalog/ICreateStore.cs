using ZenvaLix.EntitiesV2;
using ZenvaLix.Catalog.Models;

namespace ZenvaLix.Catalog
{
    /// <summary>
    /// Builds a new store (product catalog group); the caller saves it.
    /// </summary>
    public interface ICreateStore
    {
        ProductCatalogGroup CreateNewStore(CreateStoreRequest request);
    }
}
