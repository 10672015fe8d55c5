/*
 * Carries a catalog group id that only the constructor can set.
 */
namespace ZenvaLix.Catalog.Models
{
    public class NormalizeCatalogSortOrderQueryArgs
    {
        public int ProductCatalogGroupId { get; }

        public NormalizeCatalogSortOrderQueryArgs(int productCatalogGroupId)
        {
            this.ProductCatalogGroupId = productCatalogGroupId;
        }
    }
}
