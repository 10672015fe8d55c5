using System;
using System.Collections.Generic;
namespace ZenvaLix.BelvoTra.Reporting.Entities.ServiceEntities.v1
{
    /// <summary>
    /// A container class for BelvoTra product variant entities
    /// </summary>
    public class ProductVariant
    {
        /// <summary>
        /// The sku of the variant
        /// </summary>
        public string VariantSku { get; set; }
        /// <summary>
        /// The name of the product variant
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// The description of the product variant
        /// </summary>
        public string Description { get; set; }
        /// <summary>
        /// The barcode of the product variant
        /// </summary>
        public string Barcode { get; set; }
        /// <summary>
        /// The price of the product variant
        /// </summary>
        public double? UnitPrice { get; set; }
        /// <summary>
        /// The tax amount of the product variant
        /// </summary>
        public double? UnitTax { get; set; }
        /// <summary>
        /// The cost of the product variant
        /// </summary>
        public double? UnitCost { get; set; }
        /// <summary>
        /// The size of the product variant
        /// </summary>
        public string Size { get; set; }
        /// <summary>
        /// The date the product variant was created
        /// </summary>
        public DateTime? DateCreated { get; set; }
        /// <summary>
        /// Arbitrary properties belonging to the product variant
        /// </summary>
        public IDictionary<string, string> Properties { get; set; }
    }
}
