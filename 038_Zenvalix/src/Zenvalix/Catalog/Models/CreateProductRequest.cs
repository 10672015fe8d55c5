using System;

namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// Request body of creating a product; CategoryGuid is Guid.Empty for a product placed in no
    /// category.
    /// </summary>
    public class CreateProductRequest
    {
        public Guid CategoryGuid { get; set; }
    }
}
