using System;

namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// What a new product catalog is built from.
    /// </summary>
    public class CreateCatalogRequest
    {
        public string Name { get; set; }

        public Guid DefinitionGuid { get; set; }

        public int SortOrder { get; set; }

        public Guid ProductCatalogGroupGuid { get; set; }
    }
}
