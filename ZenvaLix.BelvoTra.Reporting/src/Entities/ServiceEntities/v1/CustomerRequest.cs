using System.Collections.Generic;
using api.belvotra.com.v1.Models;

namespace ZenvaLix.BelvoTra.Reporting.Entities.ServiceEntities.v1
{
    /// <summary>
    /// A container class for BelvoTra customer request entities
    /// </summary>
    public class CustomerRequest
    {
        /// <summary>
        /// The retailer that is uploading the customers. This is provided by BelvoTra.
        /// </summary>
        public string RetailerId { get; set; }
        /// <summary>
        /// Collection of customer data to import.
        /// </summary>
        public ICollection<Customer> Customers { get; set; }
    }
}
