/*
 * Lists definitions, each with a GUID and name, plus extra properties for the result and for each
 * item.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    public class DefinitionsForTypeQueryResult
    {
        /// <summary>
        /// Only Properties is initialized here; Items stays null until the caller assigns a list.
        /// </summary>
        public DefinitionsForTypeQueryResult()
        {
            this.Properties = new Dictionary<string, object>();
        }

        public IDictionary<string, object> Properties { get; set; }

        public IList<Item> Items { get; set; }

        public class Item
        {
            public Item()
            {
                this.Properties = new Dictionary<string, object>();
            }

            public Guid Guid { get; set; }

            public string Name { get; set; }

            public IDictionary<string, object> Properties { get; set; }
        }
    }
}
