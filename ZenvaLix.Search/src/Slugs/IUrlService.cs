/*
 * Builds URLs from a catalog with optional categories, product and variant; no overload takes a
 * variant without a product.
 */
using System.Collections.Generic;
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Slugs
{
    public interface IUrlService
    {
        string GetUrl(
            ProductCatalog catalog);

        string GetUrl(
            ProductCatalog catalog,
            IEnumerable<Category> categories);

        string GetUrl(
            ProductCatalog catalog,
            Product product);

        /// <summary>
        /// The variant follows the product argument; both are Product, so order alone tells them
        /// apart.
        /// </summary>
        string GetUrl(
            ProductCatalog catalog,
            Product product,
            Product variant);

        string GetUrl(
            ProductCatalog catalog,
            IEnumerable<Category> categories,
            Product product);

        string GetUrl(
            ProductCatalog catalog,
            IEnumerable<Category> categories,
            Product product,
            Product variant);
    }
}
