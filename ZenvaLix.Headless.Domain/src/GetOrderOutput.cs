/*
 * Read model of an order: the basket's fields plus order number, status, completion date and every
 * address on the order.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Headless.Domain
{
    public class GetOrderOutput
    {
        public OrderAddressOutput BillingAddress { get; set; }
        public BillingCurrencyOutput BillingCurrency { get; set; }
        /// <summary>
        /// Nullable, so an order with no completion time carries null.
        /// </summary>
        public DateTimeOffset? CompletedDate { get; set; }
        /// <summary>
        /// DateTimeOffset keeps the offset with the instant.
        /// </summary>
        public DateTimeOffset CreatedDate { get; set; }
        public string CultureCode { get; set; }
        public CustomerOutput Customer { get; set; }
        public decimal? Discount { get; set; }
        public IReadOnlyCollection<DiscountOutput> Discounts { get; set; }
        public decimal? DiscountTotal { get; set; }
        public Guid Id { get; set; }
        public string Note { get; set; }
        /// <summary>
        /// All addresses of the order, held beside the single BillingAddress.
        /// </summary>
        public IReadOnlyCollection<OrderAddressOutput> OrderAddresses { get; set; }
        public IReadOnlyCollection<OrderLineOutput> OrderLines { get; set; }
        public string OrderNumber { get; set; }
        /// <summary>
        /// Status as an id and name pair.
        /// </summary>
        public OrderStatusOutput OrderStatus { get; set; }
        public decimal? OrderTotal { get; set; }
        public decimal? PaymentTotal { get; set; }
        public IReadOnlyCollection<ShipmentOutput> Shipments { get; set; }
        public decimal? ShippingTotal { get; set; }
        public decimal? SubTotal { get; set; }
        public decimal? Vat { get; set; }
        public IReadOnlyCollection<OrderPropertyOutput> OrderProperties { get; set; }
    }
}
