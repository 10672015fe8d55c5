/*
 * Read model of an open basket: billing address, currency, customer, lines, shipments, discounts,
 * totals and key/value basket properties.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Headless.Domain
{
    public class GetBasketOutput
    {
        public OrderAddressOutput BillingAddress { get; set; }
        public BillingCurrencyOutput BillingCurrency { get; set; }
        /// <summary>
        /// A plain DateTime here, while GetOrderOutput uses DateTimeOffset for the same field.
        /// </summary>
        public DateTime CreatedDate { get; set; }
        public string CultureCode { get; set; }
        public CustomerOutput Customer { get; set; }
        /// <summary>
        /// The money totals are nullable, so an unset amount reads as null rather than zero.
        /// </summary>
        public decimal? Discount { get; set; }
        public IReadOnlyCollection<DiscountOutput> Discounts { get; set; }
        public decimal? DiscountTotal { get; set; }
        public Guid Id { get; set; }
        public string Note { get; set; }
        public IReadOnlyCollection<OrderLineOutput> OrderLines { get; set; }
        public decimal? OrderTotal { get; set; }
        public decimal? PaymentTotal { get; set; }        
        public IReadOnlyCollection<ShipmentOutput> Shipments { get; set; }
        public decimal? ShippingTotal { get; set; }
        public decimal? SubTotal { get; set; }
        public decimal? Vat { get; set; }
        /// <summary>
        /// Named BasketProperties here; GetOrderOutput holds the same kind of entries in
        /// OrderProperties.
        /// </summary>
        public IReadOnlyCollection<OrderPropertyOutput> BasketProperties { get; set; }
    }
}
