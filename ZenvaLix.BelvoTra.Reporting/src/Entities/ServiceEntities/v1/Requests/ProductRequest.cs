using System.Collections.Generic;

namespace ZenvaLix.BelvoTra.Reporting.Entities.ServiceEntities.v1.Requests
{
    /// <summary>
    /// A container class for BelvoTra product request entities
    /// </summary>
    public class ProductRequest
    {
        /// <summary>
        /// The retailer that is uploading the product. This is provided by BelvoTra.
        /// </summary>
        public string RetailerId { get; set; }
        /// <summary>
        /// Collection of product data to import.
        /// </summary>
        public ICollection<Product> Products { get; set; }
    }
}
