/*
 * One shipment of an order: its lines, address, shipping method, price, tax and tracking text.
 */
using System;
using System.Collections.Generic;

namespace ZenvaLix.Headless.Domain
{
    public class ShipmentOutput
    {
        public string DeliveryNote { get; set; }
        public Guid Id { get; set; }
        public IReadOnlyCollection<OrderLineOutput> OrderLines { get; set; }
        public OrderAddressOutput ShipmentAddress { get; set; }
        /// <summary>
        /// Only the discount is nullable; price, total, tax and rate are plain decimals that
        /// default to zero.
        /// </summary>
        public decimal? ShipmentDiscount { get; set; }
        public string ShipmentName { get; set; }
        public decimal ShipmentPrice { get; set; }
        public decimal ShipmentPriceTotal { get; set; }
        public PurchaseOrderShippingMethodOutput ShippingMethod { get; set; }
        public decimal Tax { get; set; }
        public decimal TaxRate { get; set; }
        public string TrackAndTrace { get; set; }
    }
}
