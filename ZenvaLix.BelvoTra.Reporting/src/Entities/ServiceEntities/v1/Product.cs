using System;
using System.Collections.Generic;
namespace ZenvaLix.BelvoTra.Reporting.Entities.ServiceEntities.v1
{
    /// <summary>
    /// A container class for BelvoTra product entities
    /// </summary>
    public class Product
    {
        /// <summary>
        /// The name of the product
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The SKU of the product
        /// </summary>
        public string Sku { get; set; }
        /// <summary>
        /// The date that the product was created
        /// </summary>
        public DateTime? DateCreated { get; set; }
        /// <summary>
        /// The variants belonging to the product
        /// </summary>
        public ICollection<ProductVariant> Variants { get; set; }
        /// <summary>
        /// Arbitrary properties on the product
        /// </summary>
        public IDictionary<string, string> Properties { get; set; }
    }
}
