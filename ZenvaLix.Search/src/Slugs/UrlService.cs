/*
 * Composes site-relative URLs from slugs. Every URL starts with "/" and the catalog slug, followed
 * by "/c/" and category slugs, "/p/" and category and product slugs, or "/v/" and product and
 * variant slugs. Overloads that take categories first check that each category belongs to the
 * catalog, and those that take a variant check that the product lists it, throwing
 * InvalidOperationException otherwise.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenvaLix.Search.Models;

namespace ZenvaLix.Search.Slugs
{
    public class UrlService: IUrlService
    {
        public virtual string GetUrl(ProductCatalog catalog)
        {
            return "/" + catalog.Slug;
        }

        public virtual string GetUrl(ProductCatalog catalog, IEnumerable<Category> categories)
        {
            ValidateCategoryCatalogRelation(catalog, categories);
            // For example, catalog slug "shop" with categories "men" and "shoes" gives
            // "/shop/c/men/shoes"; an empty category list gives "/shop/c/".
            return GetUrl(catalog) + "/c/" + string.Join("/", categories.Select(c => c.Slug));
        }

        private static void ValidateCategoryCatalogRelation(ProductCatalog catalog, IEnumerable<Category> categories)
        {
            // Compares each category's ProductCatalog Guid with the catalog's Guid; an empty list
            // passes.
            if (categories.Any(cat => cat.ProductCatalog != catalog.Guid))
            {
                throw new InvalidOperationException("While trying to generate a url for a catalog and a list of " +
                    "categories, I discovered that one of the categories is in a different catalog than the" +
                    "provided one.");
            }
        }

        public virtual string GetUrl(ProductCatalog catalog, Product product)
        {
            return GetUrl(catalog) + "/p/" + product.Slug;
        }

        public string GetUrl(ProductCatalog catalog, Product product, Product variant)
        {
            ValidateProductVariantRelation(product, variant);
            return GetUrl(catalog) + "/v/" + product.Slug + "/" + variant.Slug;
        }

        private static void ValidateProductVariantRelation(Product product, Product variant)
        {
            // Product.Variants must not be null here, or Contains throws a NullReferenceException
            // instead of the InvalidOperationException below.
            if (!product.Variants.Contains(variant.Guid))
            {
                throw new InvalidOperationException("While trying to generate a url for a product and a variant, " +
                    "I discovered that the variant is in a different product family than the" +
                    $"provided one. You suggested the family has id {product.Guid} but the real" +
                    $"family has id {variant.ParentProduct}");
            }
        }

        public virtual string GetUrl(ProductCatalog catalog, IEnumerable<Category> categories, Product product)
        {
            ValidateCategoryCatalogRelation(catalog, categories);
            var nestedUrl = categories.Select(c => c.Slug).Concat(new[] { product.Slug });
            // A product nested under categories still uses "/p/", so "shop", "men" and "shirt"
            // give "/shop/p/men/shirt".
            return GetUrl(catalog) + "/p/" + string.Join("/", nestedUrl);
        }

        public virtual string GetUrl(ProductCatalog catalog, IEnumerable<Category> categories, Product product, Product variant)
        {
            ValidateCategoryCatalogRelation(catalog, categories);
            ValidateProductVariantRelation(product, variant);
            var nestedUrl = categories.Select(c => c.Slug).Concat(new[] { product.Slug, variant.Slug });
            return GetUrl(catalog) + "/v/" + string.Join("/", nestedUrl);
        }
    }
}
