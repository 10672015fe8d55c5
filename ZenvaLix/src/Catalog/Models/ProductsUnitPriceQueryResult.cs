/*
 * Holds the rows a unit-price lookup returns, each with product and price group Guids, the group's
 * name, a unit price and its tier's minimum quantity. Items starts as an empty list.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// One item per product, price group and quantity tier.
    /// </summary>
    public class ProductsUnitPriceQueryResult
    {
        public ProductsUnitPriceQueryResult()
        {
            this.Items = new List<Item>();
        }

        public IList<Item> Items { get; set; }

        public class Item
        {
            public Guid ProductGuid { get; set; }

            public Guid PriceGroupGuid { get; set; }

            public string PriceGroupName { get; set; }

            public decimal UnitPrice { get; set; }

            public int MinimumQuantity { get; set; }
        }
    }
}
