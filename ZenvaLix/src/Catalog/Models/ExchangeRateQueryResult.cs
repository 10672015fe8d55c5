/*
 * Holds exchange rates as items with from and to ISO codes and a decimal rate, plus extra
 * properties.
 */
namespace ZenvaLix.Catalog.Models
{
    using System.Collections.Generic;

    public class ExchangeRateQueryResult 
    {
        /// <summary>
        /// Items and Properties start empty; each Item also creates its own Properties dictionary.
        /// </summary>
        public ExchangeRateQueryResult()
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

            public string FromCurrencyISOCode { get; set; }

            public string ToCurrencyISOCode { get; set; }

            public decimal Rate { get; set; }

            public IDictionary<string, object> Properties { get; set; }
        }
    }
}
