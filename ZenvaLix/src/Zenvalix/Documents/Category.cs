/*
 * Holds a category document with its identifiers, display flag, sort order, product ids, nested
 * subcategories and a culture-keyed property list.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Documents
{
    public class Category
    {
        /// <summary>
        /// Starts every collection empty so callers can add at once, though the setters still allow
        /// them to be replaced with null.
        /// </summary>
        public Category()
        {
            ProductIds = new List<string>();
            Categories = new List<Category>();
            Properties = new PropertyList();
        }

        public int Id { get; set; }

        public Guid Guid { get; set; }

        public string Name { get; set; }

        public IList<string> ProductIds { get; set; }

        public IList<Category> Categories { get; set; }

        public bool Display { get; set; }


        public int SortOrder { get; set; }

        public PropertyList Properties { get; set; }
    }
}
