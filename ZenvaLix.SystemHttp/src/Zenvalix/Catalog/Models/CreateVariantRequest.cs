using System;

namespace ZenvaLix.Catalog.Models
{
    /// <summary>
    /// Request body of creating a variant; ProductGuid, the parent product, is taken from the
    /// route.
    /// </summary>
    public class CreateVariantRequest
    {
        public string Name { get; set; }

        public string VariantSku { get; set; }

        public Guid ProductGuid { get; set; }
    }
}
