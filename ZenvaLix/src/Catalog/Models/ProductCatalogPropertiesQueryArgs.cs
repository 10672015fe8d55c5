/*
 * Names the catalog and culture a properties lookup is for.
 */
namespace ZenvaLix.Catalog.Models
{
    using System;

    public class ProductCatalogPropertiesQueryArgs
    {
        public Guid ProductCatalogGuid { get; set; }

        public string CultureCode { get; set; }
    }
}
