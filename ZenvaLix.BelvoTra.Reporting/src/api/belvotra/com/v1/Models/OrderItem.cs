using System;

namespace api.belvotra.com.v1.Models
{
    /// <summary>
    /// A container class for BelvoTra order item entities
    /// </summary>
    public class OrderItem
    {
        /// <summary>
        /// The SKU of the product
        /// </summary>
        public string Sku { get; set; }
        /// <summary>
        /// The barcode of the product
        /// </summary>
        public string Barcode { get; set; }
        /// <summary>
        /// The variant name of the product
        /// </summary>
        public string VariantName { get; set; }
        /// <summary>
        /// The quantity of the product purchased/returned
        /// </summary>
        public double Quantity { get; set; }
        /// <summary>
        /// The cost at the time of purchase/return
        /// </summary>
        public double CostEach { get; set; }
        /// <summary>
        /// The price per product
        /// </summary>
        public double ItemPrice { get; set; }
        /// <summary>
        /// The tax paid on the per product
        /// </summary>
        public double ItemTax { get; set; }
        /// <summary>
        /// The total price of the orderline
        /// </summary>
        public double LineTotal { get; set; }
        /// <summary>
        /// The date the product was first created
        /// </summary>
        public DateTime? CreatedOn { get; set; }
        /// <summary>
        /// The variant SKU of the product (if present)
        /// </summary>
        public string VariantSku { get; set; }
        /// <summary>
        /// The date the variant was created
        /// </summary>
        public DateTime? VariantCreatedOn { get; set; }
        /// <summary>
        /// The name of the product
        /// </summary>
        public string ProductName { get; set; }
    }
}
