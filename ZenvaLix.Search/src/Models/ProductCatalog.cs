/*
 * Search model for a product catalog, linking by Guid to its definition, default price group,
 * owning catalog group, categories and price groups.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZenvaLix.Search.Models
{
    public class ProductCatalog : Model
    {
        public ProductCatalog()
        {
        }

        public Guid Definition { get; set; }

        public Guid DefaultPriceGroup { get; set; }

        public Guid ProductCatalogGroup { get; set; }

        public string Name { get; set; }

        public bool ShowPricesIncludingTax { get; set; }

        public int SortOrder { get; set; }

        public IList<Guid> Categories { get; set; }

        public IList<Guid> PriceGroups { get; set; }

        public string DisplayName { get; set; }

        /// <summary>
        /// UrlService puts "/" in front of this slug to start every catalog URL.
        /// </summary>
        public string Slug { get; set; }
    }
}
