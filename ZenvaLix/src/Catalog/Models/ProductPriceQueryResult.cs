/*
 * Holds price rows, each tying a product and SKUs to a price group with amount, currency, tax
 * rate, discount and minimum quantity.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    public class ProductPriceQueryResult
    {
        /// <summary>
        /// Items and Properties start empty; each Item creates its own Properties dictionary.
        /// </summary>
        public ProductPriceQueryResult()
        {
            this.Properties = new Dictionary<string, object>();
            this.Items = new List<Item>();
        }

        public IDictionary<string, object> Properties { get; set; }

        public IList<Item> Items { get; set; }

        public class Item
        {
            public Item()
            {
                this.Properties = new Dictionary<string, object>();
            }

            public decimal Amount { get; set; }

            public Guid ProductGuid { get; set; }

            public string Sku { get; set; }

            public string VariantSku { get; set; }

            public Guid PriceGroupGuid { get; set; }

            public int MinimumQuantity { get; set; }

            public decimal TaxRate { get; set; }

            public decimal AmountOff { get; set; }

            public string CurrencyISOCode { get; set; }

            public IDictionary<string, object> Properties { get; set; }
        }
    }
}
