/*
 * Paged list of categories, each with display name, sort order and child flag, plus the total
 * count and extra properties.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    public class CategoriesQueryResult
    {
        public List<CategoriesQueryResult.Item> Items { get; set; }

        /// <summary>
        /// Items and the outer Properties start empty, so callers can add to them directly. An
        /// Item's Properties stays null until it is assigned.
        /// </summary>
        public CategoriesQueryResult()
        {
            this.Items = new List<Item>();
            this.Properties = new Dictionary<string, object>();
        }

        public Dictionary<string, object> Properties { get; set; }

        public int TotalCount { get; set; }

        public class Item
        {
            public Guid Guid { get; set; }

            public string DisplayName { get; set; }

            public int SortOrder { get; set; }

            public bool HasChildren { get; set; }

            public Dictionary<string, object> Properties { get; set; }
        }
    }
}
