using System.Collections.Generic;

namespace ZenvaLix.BelvoTra.Reporting.Entities.ServiceEntities.v1.Requests
{
    /// <summary>
    /// A container class for BelvoTra order request entities
    /// </summary>
    public class OrderRequest
    {
        /// <summary>
        /// The retailer that is uploading the order. This is provided by BelvoTra.
        /// </summary>
        public string RetailerId { get; set; }
        /// <summary>
        /// Collection of order data to import.
        /// </summary>
        public ICollection<Order> Orders { get; set; }
    }
}
