namespace ZenvaLix.Catalog.Models
{
    using System.Collections.Generic;
    using ZenvaLix.EntitiesV2;

    /// <summary>
    /// The products found; Guids with no product are simply absent.
    /// </summary>
    public class ProductsByGuidQueryResult
    {
        public IList<Product> Products { get; set; }
    }
}
