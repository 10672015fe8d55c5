using System.Collections.Generic;
using System.Linq;
using ZenvaLix.EntitiesV2;

namespace ZenvaLix.Extensions
{
    public static class ProductFamilyExtensions
    {
        /// <summary>
        /// The products followed by the variants of each, every product once.
        /// </summary>
        public static IEnumerable<Product> IncludingVariants(this IEnumerable<Product> products)
        {
            return products.Concat(products.SelectMany(product => product.Variants)).Distinct();
        }

        /// <summary>
        /// The products followed by the family (parent product) of each variant, every product once.
        /// </summary>
        public static IEnumerable<Product> IncludingFamilies(this IEnumerable<Product> products)
        {
            return products.Concat(products.Where(product => product.IsVariant).Select(product => product.ParentProduct)).Distinct();
        }
    }
}
