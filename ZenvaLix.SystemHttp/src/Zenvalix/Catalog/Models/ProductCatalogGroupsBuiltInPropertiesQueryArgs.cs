using System;
using System.Collections.Generic;

namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// A page of the given stores, optionally narrowed by a search term, in one culture.
    /// </summary>
    public class ProductCatalogGroupsBuiltInPropertiesQueryArgs
    {
        public IList<Guid> ProductCatalogGroupGuids { get; set; }

        public string SearchTerm { get; set; }

        public string CultureCode { get; set; }

        public int StartAtIndex { get; set; }

        public int Limit { get; set; }
    }
}
