using System;
using System.Collections.Generic;
using System.Linq;

namespace ZenvaLix.Marketing.Helpers
{
    public static class MarketingHelper
    {
        /// <summary>
        /// Splits a product target's SKU set, entries joined by ';' and each "sku|variantSku", into
        /// pairs; an entry without '|' gives an empty variant SKU. Empty entries are dropped.
        /// </summary>
        public static IEnumerable<(string sku, string variantSku)> SplitProductsAndVariantsSkus(string skus)
        {
            if (string.IsNullOrEmpty(skus))
            {
                return Enumerable.Empty<(string, string)>();
            }

            return skus.Split(new[] { Constants.ProductTargetSkuSetSplitter }, StringSplitOptions.RemoveEmptyEntries)
                .Select(entry => entry.Split(Constants.ProductTargetSkuSplitter))
                .Select(parts => (parts[0], parts.Length == 1 ? string.Empty : parts[1]))
                .ToList();
        }
    }
}
