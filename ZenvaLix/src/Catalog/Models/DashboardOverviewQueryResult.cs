/*
 * Dashboard figures with one item per store, giving revenue, currency and order count, plus extra
 * properties at both levels.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    public class DashboardOverviewQueryResult
    {
        public IDictionary<string, object> Properties { get; set; }

        public IList<Item> Items { get; set; }

        /// <summary>
        /// Both collections start empty, so a result with no stores holds an empty Items list
        /// rather than null.
        /// </summary>
        public DashboardOverviewQueryResult()
        {
            this.Properties = new Dictionary<string, object>();
            this.Items = new List<Item>();
        }

        public class Item
        {
            public IDictionary<string, object> Properties { get; set; }

            public decimal Revenue { get; set; }

            public string CurrencyISOCode { get; set; }

            public string StoreName { get; set; }

            public Guid StoreGuid { get; set; }

            public Guid CurrencyGuid { get; set; }

            public int OrdersCount { get; set; }

            /// <summary>
            /// Each item gets its own empty Properties dictionary, so items never share one.
            /// </summary>
            public Item()
            {
                this.Properties = new Dictionary<string, object>();
            }
        }
    }
}
