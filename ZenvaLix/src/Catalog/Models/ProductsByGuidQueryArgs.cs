namespace ZenvaLix.Catalog.Models
{
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// The Guids of the products to load.
    /// </summary>
    public class ProductsByGuidQueryArgs
    {
        public IList<Guid> ProductsGuids { get; set; }
    }
}
