using System;
using System.Collections.Generic;
using ZenvaLix.Catalog;
using ZenvaLix.Catalog.Models;
using ZenvaLix.EntitiesV2;
using ZenvaLix.Extensions;
using ZenvaLix.Infrastructure;

namespace ZenvaLix.Api
{
    /// <summary>
    /// This class is provides a simple interface for managing categories
    /// </summary>
    public static class CatalogLibrary
    {
        /// <summary>
        /// Resolved from the container on every access; nothing is cached in this static class.
        /// </summary>
        static CatalogLibraryInternal CatalogLibraryInternal { get { return ObjectFactory.Instance.Resolve<CatalogLibraryInternal>(); } }

        /// <summary>
        /// Get all the product catalogs 
        /// </summary>
        /// <returns></returns>
        public static List<ProductCatalog> GetAllCatalogs()
        {
            return CatalogLibraryInternal.GetCatalogs();
        }

        /// <summary>
        /// Gets the catalog - or current catalog if no Id is provided
        /// </summary>
        /// <param name="catalogId">The catalog id, if this is null - the current catalog will be returned</param>
        /// <returns></returns>
        public static ProductCatalog GetCatalog(int? catalogId = null)
        {
            return CatalogLibraryInternal.GetCatalog(catalogId);
        }

        /// <summary>
        /// Gets the root categories.
        /// </summary>
        /// <returns>A list of categories based on the ProductCatalogGroup bound to the current site</returns>
        public static ICollection<Category> GetRootCategories(int? catalogId = null)
        {
            // The cast to string picks the string overload of GetRootCategories and sends null,
            // which is the current site's catalog group according to the summary.
            return catalogId.HasValue ? CatalogLibraryInternal.GetRootCategories(catalogId.Value) : CatalogLibraryInternal.GetRootCategories((string)null);
        }

        /// <summary>
        /// Gets the category by ID from the current catalog group. Returns null if the category does not exist in the catalog group. 
        /// </summary>
        /// <param name="categoryId">The category id.</param>
        /// <returns></returns>
        public static Category GetCategory(int categoryId)
        {
            return CatalogLibraryInternal.GetCategory(categoryId);
        }

        /// <summary>
        /// Returns the child categories of a given category.
        /// </summary>
        /// <param name="category">The category.</param>
        /// <returns></returns>
        public static ICollection<Category> GetCategories(Category category)
        {
            return CatalogLibraryInternal.GetCategories(category);
        }

        /// <summary>
        /// Gets the products.
        /// </summary>
        /// <param name="category">The category for which to retrieve products</param>
        /// <returns></returns>
        public static ICollection<Product> GetProducts(Category category)
        {
            return CatalogLibraryInternal.GetProductsInCategory(category);
        }

        /// <summary>
        /// Gets the product by sku.
        /// </summary>
        /// <param name="sku">The sku - if a product variant is provided, the master product is returned.</param>
        /// <returns></returns>
        public static Product GetProduct(string sku)
        {
            return CatalogLibraryInternal.GetProduct(sku);
        }

        /// <summary>
        /// Gets the product by the productId, which is primary identifier in the database.
        /// </summary>
        /// <param name="productId">The id of the product</param>
        /// <returns></returns>
        public static Product GetProduct(int productId)
        {
            return CatalogLibraryInternal.GetProduct(productId);
        }

        /// <summary>
        /// Returns all products with a relation to this product (based on the sku/variant sku combination).
        /// </summary>
        /// <param name="sku">The SKU of the product to get relations for.</param>
        /// <param name="relationTypeName">The name of the relation type.</param>
        /// <returns>Dictionary object where the key is the relation type, and value is a list of products.</returns>
        public static Dictionary<ProductRelationType, List<Product>> GetRelatedProducts(string sku, string relationTypeName = null)
        {
            return CatalogLibraryInternal.GetRelatedProducts(sku, relationTypeName);
        }

        /// <summary>
        /// Returns all products with a relation to this product (based on the product id).
        /// </summary>
        /// <param name="productId">The product ID of the product to get relations for.</param>
        /// <param name="relationTypeName">The name of the relation type</param>
        /// <returns>Dictionary object where the key is the relation type, and value is a list of products.</returns>
        public static Dictionary<ProductRelationType, List<Product>> GetRelatedProducts(int productId, string relationTypeName = null)
        {
            return CatalogLibraryInternal.GetRelatedProducts(productId, relationTypeName);
        }

        /// <summary>
        /// Gets a nice URL by combining the names of the category, product, and catalog.
        /// </summary>
        /// <example>
        /// A nice URL for a product named pink-shirt in a category named shirts and a catalog named woman-clothing might be: woman-clothing/shirts/pink-shirt
        /// </example>
        /// <param name="product">The MasterProduct to retrieve the nice-URL for.</param>
        /// <param name="category">The Category to retrieve the nice-URL for. If the category is not provided the first category being found for the Product will be used. </param>
        /// <param name="catalog">The ProductCatalog to retrieve the nice-URL for, if not provided, the catalog will be retrieved from the given category, and if no category is given, the current context will be used.</param>
        /// <returns>
        /// A string consisting of the product, category, and catalog names
        /// </returns>
        public static string GetNiceUrlForProduct(Product product, Category category = null, ProductCatalog catalog = null) 
        {
            Guard.Against.NullArgument(product, "Product parameter cannot be null");

            // The category overload is used only when a category is given. A null catalog is
            // always passed through to be resolved further down.
            return category == null
                    ? CatalogLibraryInternal.GetNiceUrl(catalog, product)
                    : CatalogLibraryInternal.GetNiceUrl(catalog, category, product);
        }
        
        /// <summary>
        /// Gets a nice URL by combining the names of the category, product, and catalog.
        /// </summary>
        /// <example>
        /// A nice URL for a product named pink-shirt in a category named shirts and a catalog named woman-clothing might be:  
        /// woman-clothing/shirts/pink-shirt-red
        /// Where pink-shirt is the master product and the variant selected was the different color 'red'
        /// </example>
        /// <param name="variant">The ProductVariant to retrieve the nice-URL for.</param>
        /// <param name="category">The Category to retrieve the nice-URL for. If the category is not provided the first category being found for the Product will be used. </param>
        /// <param name="catalog">The ProductCatalog to retrieve the nice-URL for, if not provided, the catalog will be retrieved from the given category, and if no category is given, the current context will be used.</param>
        /// <returns>
        /// A string consisting of the product, category, and catalog names
        /// </returns>
        public static string GetNiceUrlForVariant(Product variant, Category category = null, ProductCatalog catalog = null) 
        {
            // The guard is the only check made here; whether the product is really a variant is
            // left to GetNiceUrl.
            Guard.Against.NullArgument(variant, "Variant parameter cannot be null");

            return category == null
                ? CatalogLibraryInternal.GetNiceUrl(catalog, variant)
                : CatalogLibraryInternal.GetNiceUrl(catalog, category, variant);
        }

        /// <summary>
        /// Gets the nice URL for a category by combining the names of the category and catalog.
        /// </summary>
        /// <example>
        /// A nice URL for the category shirts in the catalog woman-clothing might be: woman-clothing/shirts
        /// </example>
        /// <param name="category">The Category.</param>
        /// <param name="catalog">The ProductCatalog to get the nice-URL for, if no catalog is provided, the catalog will be retrieved from the category.</param>
        /// <returns></returns>
        public static string GetNiceUrlForCategory(Category category, ProductCatalog catalog = null)
        {
            // The guard throws before any resolution when the category is null.
            Guard.Against.NullArgument(category, "Category parameter cannot be null");
        
            return CatalogLibraryInternal.GetNiceUrlForCategory(category, catalog);
        }

        /// <summary>
        /// Gets the nice URL for a product catalog.
        /// </summary>
        /// <example>
        /// A nice URL for a catalog named woman-clothing might be: woman-clothing
        /// </example>
        /// <param name="catalog">The ProductCatalog.</param>
        /// <returns></returns>
        public static string GetNiceUrlForCatalog(ProductCatalog catalog)
        {
            Guard.Against.NullArgument(catalog, "ProductCatalog parameter cannot be null");

            return CatalogLibraryInternal.GetNiceUrlForCatalog(catalog);
        }

        /// <summary>
        /// Calculates the price - using the current price group configuration.
        /// </summary>
        /// <param name="product">The product.</param>
        /// <param name="catalog">The catalog.</param>
        /// <returns></returns>
        [Obsolete("Use 'ProductPriceCalculationResult CalculatePrice(IList<Guid> productGuids, IList<Guid> priceGroupGuids)' instead. This method is obsolete and will be removed in a future version.")]
        public static PriceCalculation CalculatePrice(Product product, ProductCatalog catalog = null)
        {
            return CatalogLibraryInternal.CalculatePrice(product, catalog);
        }

        /// <summary>
        /// Get product prices for specified product and price groups.
        /// If no price groups are provided prices for all price group will be returned.
        /// </summary>
        /// <param name="productGuids"></param>
        /// <param name="priceGroupGuids"></param>
        /// <returns></returns>
        public static ProductPriceCalculationResult CalculatePrice(IList<Guid> productGuids, IList<Guid> priceGroupGuids = null)
        {
            // A null priceGroupGuids is passed straight through; the summary says all price groups
            // are then used.
            return CatalogLibraryInternal.CalculatePrice(productGuids, priceGroupGuids);
        }

        /// <summary>
        /// Get product prices for specified product and price groups.
        /// If no price groups are provided prices for all price group will be returned.
        /// </summary>
        /// <param name="products"></param>
        /// <param name="priceGroups"></param>
        /// <returns></returns>
        public static ProductPriceCalculationResult CalculatePrice(IList<Product> products, IList<PriceGroup> priceGroups = null)
        {
            // Same as the Guid overload, but it takes entities.
            return CatalogLibraryInternal.CalculatePrice(products, priceGroups);
        }

        /// <summary>
        /// Stores the supplied PriceGroup in the BasketCookie so that the order and basket will use the apply the PriceGroup to the prices
        /// </summary>
        /// <param name="priceGroup"></param>
        /// <param name="changeBasketBillingCurrency"></param>
        public static void ChangePriceGroup(PriceGroup priceGroup, bool changeBasketBillingCurrency = true)
        {
            CatalogLibraryInternal.ChangePriceGroup(priceGroup, changeBasketBillingCurrency);
        }
    }
}
