using System;

namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// The store whose built-in fields are read.
    /// </summary>
    public class ProductCatalogGroupBuiltInPropertiesQueryArgs
    {
        public Guid StoreGuid { get; set; }
    }
}
