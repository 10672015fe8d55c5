/*
 * Holds one category as stored in the search index: plain fields for names, image, sort order and
 * slug, and Guid references to its definition, catalog, parent, and the products and categories
 * linked to it.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenvaLix.Search.Models
{
    /// <summary>
    /// ProductCatalog holds the owning catalog's Guid, which UrlService checks against the catalog.
    /// </summary>
    public class Category : Model
    {
        public Category()
        {
        }

        public Guid Definition { get; set; }

        public Guid ProductCatalog { get; set; }

        public Guid? ParentCategory { get; set; }

        public string Name { get; set; }

        public string ImageMediaUrl { get; set; }

        public int SortOrder { get; set; }

        public IList<Guid> Products { get; set; }

        public IList<Guid> Categories { get; set; }

        public string DisplayName { get; set; }

        public string Description { get; set; }
        
        public string Slug { get; set; }
    }
}
