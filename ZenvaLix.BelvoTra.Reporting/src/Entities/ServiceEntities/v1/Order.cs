using System;
using System.Collections.Generic;
using api.belvotra.com.v1.Models;
namespace ZenvaLix.BelvoTra.Reporting.Entities.ServiceEntities.v1
{
    /// <summary>
    /// A container class for BelvoTra order entities
    /// </summary>
    public class Order
    {
        /// <summary>
        /// The unique identifier of the order
        /// </summary>
        public string OrderNumber { get; set; }
        /// <summary>
        /// The date the order was placed
        /// </summary>
        public DateTime OrderDate { get; set; }
        /// <summary>
        /// The sub total value of the order
        /// </summary>
        public double SubTotal { get; set; }
        /// <summary>
        /// The grand total value of the order including all taxes
        /// </summary>
        public double GrandTotal { get; set; }
        /// <summary>
        /// The cost of the delivery for the order
        /// </summary>
        public double DeliveryCost { get; set; }
        /// <summary>
        /// The amount of tax on the delivery for the order
        /// </summary>
        public double DeliveryTax { get; set; }
        /// <summary>
        /// The total amount of tax paid on the order
        /// </summary>
        public double TaxTotal { get; set; }
        /// <summary>
        /// The currency code (ISO) of the currency used
        /// </summary>
        public string Currency { get; set; }
        /// <summary>
        /// The username of the cashier
        /// </summary>
        public string Cashier { get; set; }
        /// <summary>
        /// The username of the sales assistant (if applicable)
        /// </summary>
        public string SalesAssistant { get; set; }
        /// <summary>
        /// The address the order is billed to.
        /// </summary>
        public Address BillingAddress { get; set; }
        /// <summary>
        /// The address where the order is shipped to.
        /// </summary>
        public Address ShippingAddress { get; set; }
        /// <summary>
        /// The collection of products ordered. Think of these as orderlines
        /// </summary>
        public ICollection<OrderItem> OrderItems { get; set; }
        /// <summary>
        /// The customer the order was paid by
        /// </summary>
        public Customer Customer { get; set; }
        /// <summary>
        /// The sales channel (type of store) the order derived from (online or offline)
        /// </summary>
        public string SalesChannel { get; set; }
    }
}
