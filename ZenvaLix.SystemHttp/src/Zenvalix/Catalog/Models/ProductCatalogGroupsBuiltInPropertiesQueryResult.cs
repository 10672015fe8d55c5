using System.Collections.Generic;

namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// The page of stores read and how many stores matched the search.
    /// </summary>
    public class ProductCatalogGroupsBuiltInPropertiesQueryResult
    {
        public ProductCatalogGroupsBuiltInPropertiesQueryResult()
        {
            Items = new List<ProductCatalogGroupBase>();
        }

        public IList<ProductCatalogGroupBase> Items { get; set; }

        public int SearchResultCount { get; set; }
    }
}
