/*
 * Holds a product catalog document with its identifiers, definition name, top-level categories and
 * a culture-keyed property list, each collection created empty by the constructor.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Documents
{
    public class ProductCatalog
    {
        public ProductCatalog()
        {
            Categories = new List<Category>();
            Properties = new PropertyList();
        }

        public int Id { get; set; }

        public Guid Guid { get; set; }

        public string Name { get; set; }

        public IList<Category> Categories { get; set; }

        public PropertyList Properties { get; set; }

        public string Definition { get; set; }
    }
}
