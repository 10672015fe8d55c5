/*
 * Holds the result of a price calculation: a list of Items, each a row for a product and price
 * group with a quantity tier and its tax-inclusive and tax-exclusive amounts, plus free-form
 * property bags on the result and on each item. The extension methods filter those rows lazily.
 * WhereQuantity picks the tier that applies to a quantity, and WhereProductGuid and
 * WherePriceGroupGuid narrow the rows by Guid, so the three can be chained.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;
    using System.Linq;

    public partial class ProductPriceCalculationResult
    {
        public IDictionary<string, object> Properties { get; set; }

        public IList<Item> Items { get; set; }

        /// <summary>
        /// Both collections start empty, so callers and the extension methods can add to them or
        /// enumerate them without a null check.
        /// </summary>
        public ProductPriceCalculationResult()
        {
            this.Items = new List<Item>();
            this.Properties = new Dictionary<string, object>();
        }

        public class Item
        {
            /// <summary>
            /// Each item gets its own dictionary, so a property set on one item never shows up on
            /// another.
            /// </summary>
            public Item()
            {
                this.Properties = new Dictionary<string, object>();
            }

            public IDictionary<string, object> Properties { get; set; }

            public Guid ProductGuid { get; set; }

            public Guid PriceGroupGuid { get; set; }

            public string Sku { get; set; }

            public string VariantSku { get; set; }

            public int MinimumQuantity { get; set; }

            public int MaximumQuantity { get; set; }

            public decimal PriceInclTax { get; set; }

            public decimal PriceExclTax { get; set; }

            public decimal ListPriceInclTax { get; set; }

            public decimal ListPriceExclTax { get; set; }

            public decimal DiscountInclTax { get; set; }

            public decimal DiscountExclTax { get; set; }

            public decimal DiscountTax { get; set; }

            public decimal DiscountPercentage { get; set; }

            public decimal PriceTax { get; set; }

            public decimal ListTax { get; set; }
        }
    }

    public static class ProductPriceCalculationResultExtensions
    {
        /// <summary>
        /// Keeps the highest tier whose MinimumQuantity does not exceed the quantity, one per
        /// product and price group. Example: tiers 1, 10 and 50 with quantity 12 give tier 10.
        /// GroupBy keeps the order from the sort, so First is the highest tier.
        /// </summary>
        public static IEnumerable<ProductPriceCalculationResult.Item> WhereQuantity(
            this IEnumerable<ProductPriceCalculationResult.Item> @this,
            int quantity)
        {
            // MaximumQuantity is not checked, and a pair with no tier at or below the quantity is
            // dropped.
            return @this
                .Where(x => x.MinimumQuantity <= quantity)
                .OrderByDescending(x => x.MinimumQuantity)
                .GroupBy(x => new { x.ProductGuid, x.PriceGroupGuid })
                .Select(x => x.First());
        }

        /// <summary>
        /// The filter is deferred, so nothing runs until the result is enumerated. Chained after
        /// WhereQuantity, it narrows the one-tier-per-pair rows to a single product.
        /// </summary>
        public static IEnumerable<ProductPriceCalculationResult.Item> WhereProductGuid(
            this IEnumerable<ProductPriceCalculationResult.Item> @this,
            Guid productGuid)
        {
            return @this.Where(x => x.ProductGuid == productGuid);
        }

        /// <summary>
        /// Works like WhereProductGuid, but on the price group. Combining both filters with
        /// WhereQuantity leaves at most one item.
        /// </summary>
        public static IEnumerable<ProductPriceCalculationResult.Item> WherePriceGroupGuid(
            this IEnumerable<ProductPriceCalculationResult.Item> @this,
            Guid priceGroupGuid)
        {
            return @this.Where(x => x.PriceGroupGuid == priceGroupGuid);
        }
    }
}
