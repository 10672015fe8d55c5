/*
 * Narrows NHibernate LINQ queries over product data: properties or multilingual description
 * properties of given product guids, and products picked by sku and variant sku pairs. Each method
 * only adds filters or projections, so nothing runs until the returned query is enumerated.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using NHibernate.Type;
using NHibernate.Util;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.NHibernate.Extensions
{
    public static class ProductQueryableExtensions
    {
        public static IQueryable<ProductProperty> WithProductGuids(this IQueryable<ProductProperty> query, params Guid[] guids)
        {
            return query
                .Where(x => guids.Contains(x.Product.Guid) && !x.ProductDefinitionField.Deleted && !x.ProductDefinitionField.Multilingual);
        }

        public static IQueryable<ProductDescriptionProperty> WithProductGuids(this IQueryable<ProductDescription> query, CultureInfo cultureInfo, params Guid[] guids)
        {
            // Descriptions are matched on the two-letter code, so en-US and en-GB both select the
            // "en" description.
            var cultureCode = cultureInfo.TwoLetterISOLanguageName;
            return query
                .Where(productDescription => productDescription.CultureCode == cultureCode && guids.Contains(productDescription.Product.Guid))
                .SelectMany(x => x.ProductDescriptionProperties)
                .Where(productDescriptionProperty => productDescriptionProperty.ProductDefinitionField.Multilingual);
        }

        public static IQueryable<Product> WithSkus(this IQueryable<Product> query, params (string sku, string variantSku)[] skus)
        {
            var products = skus.Where(x => x.variantSku == null).Select(f => f.sku);
            var productSkuAndVariantSkus = skus.Where(x => x.variantSku != null);
            var variantSkus = productSkuAndVariantSkus.Select(v => v.variantSku);
            var productSkus = productSkuAndVariantSkus.Select(v => v.sku);
            // && binds tighter than ||, so a row matches as a plain product (null variant sku) or
            // as a variant. Variant and product skus are checked independently, so ("A","1") and
            // ("B","2") also match product B with variant 1.
            return query
                .Where(x => products.Contains(x.Sku) && x.VariantSku == null
                        || variantSkus.Contains(x.VariantSku) && productSkus.Contains(x.Sku));
        }
    }
}
