/*
 * Produces a slug string for a catalog, a category or a product, chosen by overload.
 */
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Slugs
{
    public interface ISlugService
    {
        string GenerateSlug(ProductCatalog catalog);

        string GenerateSlug(Category category);

        string GenerateSlug(Product product);
    }
}
