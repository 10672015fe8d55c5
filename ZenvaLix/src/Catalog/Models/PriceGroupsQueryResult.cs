/*
 * Lists price groups by name and GUID, plus extra properties for the result and for each group.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    public class PriceGroupsQueryResult
    {
        /// <summary>
        /// Items and Properties start empty; every Item creates its own Properties dictionary.
        /// </summary>
        public PriceGroupsQueryResult()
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

            public IDictionary<string, object> Properties { get; set; }

            public string Name { get; set; }

            public Guid Guid { get; set; }
        }
    }
}
