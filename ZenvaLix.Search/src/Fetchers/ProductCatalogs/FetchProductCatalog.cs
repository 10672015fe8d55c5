/*
 * Subclasses ProductCatalog, adding only a settable integer Id property.
 */
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Fetchers.ProductCatalogs
{
    internal class FetchProductCatalog : ProductCatalog
    {
        public int Id { get; set; }
    }
}
