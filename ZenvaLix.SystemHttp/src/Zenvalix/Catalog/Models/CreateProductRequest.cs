using System;

namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// Request body of creating a product; CategoryGuid is Guid.Empty for a product placed in no
    /// category.
    /// </summary>
    public class CreateProductRequest
    {
        public string Name { get; set; }

        public string Sku { get; set; }

        public Guid DefinitionGuid { get; set; }

        public Guid CategoryGuid { get; set; }
    }
}
