/*
 * Returns one page of catalog items with a total count, so callers can page through results; the
 * result-level Items list and property bag both start empty.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    public class CatalogsQueryResult
    {
        public CatalogsQueryResult()
        {
            Items = new List<Item>();
            Properties = new Dictionary<string, object>();
        }

        public List<Item> Items { get; set; }
        public Dictionary<string, object> Properties { get; set; }
        public int TotalCount { get; set; }

        /// <summary>
        /// Each item's own Properties dictionary is not set by any constructor, so it stays null
        /// until a caller assigns it.
        /// </summary>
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
